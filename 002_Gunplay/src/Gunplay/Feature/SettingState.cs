/*
 * Shows the settings panel, filled from the current dynamic settings, and writes each change back
 * to SettingDataDynamic as it happens. Back plays the cancel sound and returns to the main state,
 * and exit hides the panel and removes its handlers.
 */
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.UI;

namespace Gunplay.Feature
{
	public class SettingState : FeatureBaseState
	{
		SettingUI settingUI;

		public SettingState(ProcessManager pProcessManager) : base(pProcessManager) {}

		public override void OnEnter()
		{
			settingUI = UIManager.GetUI("Main/SettingUI", UIManager.CanvasTarget.MAIN) as SettingUI;

			settingUI.OnBackButtonCallback += OnBackButton;

			settingUI.OnMusicChangeCallback += OnMusicChange;
			settingUI.OnSoundChangeCallback += OnSoundChange;
			settingUI.OnLanguageChangeCallback += OnLanguageChange;

			settingUI.LoadSettings(SettingDataDynamic.Instance);

			UIManager.ShowUI("Main/SettingUI");
		}
		public override void OnExit()
		{
			base.OnExit();

			if (settingUI != null)
			{
				UIManager.HideUI("Main/SettingUI");

				settingUI.OnBackButtonCallback -= OnBackButton;
				settingUI.OnMusicChangeCallback -= OnMusicChange;
				settingUI.OnSoundChangeCallback -= OnSoundChange;
				settingUI.OnLanguageChangeCallback -= OnLanguageChange;
			}
		}

		void OnBackButton()
		{
			AudioController.Instance.PlayDefaultCancel();

			processManager.ChangeState(ProcessManager.State.MAIN);
		}
		/// <summary>
		/// The panel reports a choice index. Only index 1 turns music on, so 0 or any other value
		/// turns it off; sound uses the same rule below.
		/// </summary>
		void OnMusicChange(int pIndex)
		{
			bool isEnabled = (pIndex == 1) ? true : false;

			SettingDataDynamic.Instance.SetMusic(isEnabled);
		}
		void OnSoundChange(int pIndex)
		{
			bool isEnabled = (pIndex == 1) ? true : false;

			SettingDataDynamic.Instance.SetSound(isEnabled);
		}
		void OnLanguageChange(int pIndex)
		{
			// The index is cast directly to Language, so the panel's option order must match the
			// enum's values.
			Language language = (Language)pIndex;

			SettingDataDynamic.Instance.SetLanguage(language, false);
		}
	}
}
