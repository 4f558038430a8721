/*
 * First step of the flow. It keeps the screen awake, shows the loading overlay if a return flag is
 * set, then initializes the input managers and moves to the login state. A separate handler
 * applies loaded service and project settings before making the same move: it maps API keys to
 * URLs and creates the cryptography handler.
 */
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using Gunplay.Data;
using Gunplay.UI;
using Gunplay.DataTransferObject;
using System;
using UnityEngine;
using EvtaRio.Library.Cryptography;
using Gunplay;
using Gunplay.Feature;
using JALVEDOR.Library;

namespace Gunplay.Feature
{
	public class StartupState : FeatureBaseState
	{
		public StartupState(ProcessManager pProcessManager) : base(pProcessManager) {}

		public override void OnEnter()
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// The overlay is left open for the login state, which acts on the same flags and hides
			// the overlay on its exit.
			if (PlayerPrefsManager.GetKey<string>("BackToMenu") == "Yes" || PlayerPrefsManager.GetKey<string>("BackToStageList") == "Yes" || PlayerPrefsManager.GetKey<string>("BackToWorldMap") == "Yes")
			{
				UIService.ShowLoadingUI();
				ChangeToNextState();
			}
			else
			{
				ChangeToNextState();
			}
		}

		void OnServiceSettingLoadFinished(ServiceSetting pServiceSetting, GameProjectSetting pGameProjectSetting)
		{
			// A missing setting of either kind throws ApplicationException, so no state change
			// happens without both.
			if (pServiceSetting == null)
			{
				throw new ApplicationException("Initial service setting load fail!");
			}
			if (pGameProjectSetting == null)
			{
				throw new ApplicationException("Initial game project setting load fail!");
			}

			//	將 Key 轉換成網址
			HTTPHandler.Instance.SetWebSiteDictionary(APIParser.Parse(pServiceSetting));
			//	設定 CryptographyHandler
			CryptographyHandler.CreateInstance(pGameProjectSetting.Cryptography);

			ChangeToNextState();
		}

		void ChangeToNextState()
		{
			// Input managers are initialized before the switch because LoginState uses the login
			// input manager on entry.
			InputManagerHolder.Instance.DoInitialization();

			processManager.ChangeState(ProcessManager.State.LOGIN);
		}
	}
}
