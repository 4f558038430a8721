/*
 * Shows the mail panel while this state is active and leaves mail logic to the panel. Its Back
 * button returns to the main state, and the Back handler is removed on exit.
 */
using Gunplay.DataTransferObject;
using Gunplay.UI;
using EvtaRio.Library;

namespace Gunplay.Feature
{
	public class MailState : FeatureBaseState
	{
		const string PREFAB_PATH = "Mail/MailUI";

		MailUI mailUI;

		public MailState(ProcessManager pProcessManager) : base(pProcessManager) {}

		public override void OnEnter()
		{
			mailUI = UIManager.GetUI(PREFAB_PATH, UIManager.CanvasTarget.MAIN) as MailUI;

			UIManager.ShowUI(PREFAB_PATH);

			//	將所有邏輯處理留給 MailUI
			mailUI.onClickBack += OnClickBack;
		}
		public override void OnExit()
		{
			base.OnExit();

			mailUI.onClickBack -= OnClickBack;

			UIManager.HideUI(PREFAB_PATH);
		}

		void OnClickBack()
		{
			processManager.ChangeState(ProcessManager.State.MAIN);
		}
	}
}
