/*
 * Handles the login step. On entry it either jumps to the screen named by a return flag stored in
 * player prefs, or opens the login panel in register, login or Facebook-login mode. The mode
 * depends on the saved player ID and the binding flag. A login click either registers and then
 * logs in, or just logs in; after the name step it continues to the main state. Exit hides the
 * panel and the loading overlay and finalizes the login input manager.
 */
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.UI;
using JALVEDOR.Library;
using UnityEngine;


namespace Gunplay.Feature
{
	public class LoginState : FeatureBaseState
	{
		/// <summary>
		/// Set only on the path that opens the panel, and read by OnClickLogin.
		/// </summary>
		UI.LoginUI.UIType curUIType;

		public LoginState(ProcessManager pProcessManager) : base(pProcessManager) {}

		public override void OnEnter()
		{
			AudioController.Instance.PlayMusic(MusicType.login_02.ToString(), true);

			//	登入前的判斷
			//	處理從遊戲內跳回登入畫面的情形，所以需要做回遊戲判斷
			if (PlayerPrefsManager.GetKey<string>("BackToMenu") == "Yes")
			{
				// Each return flag is deleted after it is acted on, so the next start shows the
				// normal login. The checks run in order, so if several flags are set, only the
				// first one is handled and deleted.
				GoToMain();
				PlayerPrefsManager.DeleteKey("BackToMenu");
			}
			else if (PlayerPrefsManager.GetKey<string>("BackToStageList") == "Yes")
			{
				GoToStageList();
				PlayerPrefsManager.DeleteKey("BackToStageList");
			}
			else if (PlayerPrefsManager.GetKey<string>("BackToWorldMap") == "Yes")
			{
				GoToWorldMap();
				PlayerPrefsManager.DeleteKey("BackToWorldMap");
			}
			else
			{
				UI.LoginUI loginUI = UIManager.GetUI("LoginUI", UIManager.CanvasTarget.MAIN) as UI.LoginUI;
				loginUI.onClickLogin = OnClickLogin;
				
				string playerId = PlayerPrefsManager.GetKey<string>("PlayerId");
				loginUI.SetPlayerID(playerId);
				
				// Example: no saved player ID gives Register; a saved ID with FacebookBinding true
				// gives LoginWithFB; a saved ID without it gives Login.
				if (string.IsNullOrEmpty(playerId))
				{
					curUIType = UI.LoginUI.UIType.Register;
				}
				else if (PlayerPrefsManager.GetKey<bool>("FacebookBinding") == true)
				{
					curUIType = UI.LoginUI.UIType.LoginWithFB;
				}
				else
				{
					curUIType = UI.LoginUI.UIType.Login;
				}
				
				loginUI.SetUIType(curUIType);

				InputManagerHolder.Instance.LoginInputManager.InitializeUI(loginUI);
			}
		}
		public override void OnExit()
		{
			base.OnExit();

			//	幹嘛針對 LoginUI 做特別的處理，離開此 ProcessManager 的狀態要把對應畫面關閉而已
			UIManager.HideUI("LoginUI");

			UIService.HideLoadingUI();

			InputManagerHolder.Instance.LoginInputManager.DoFinalization();
		}

		void OnClickLogin()
		{
			//	於 UI 層控制是否可以切換至下一個 Feature
			//	完成註冊流程
			switch(curUIType)
			{
				case UI.LoginUI.UIType.Register:
					LoginService.Register(OnRegister);
					break;
				case UI.LoginUI.UIType.Login:
					//	記住 PlayerId 只需要處理的是判斷邏輯在本地端的部分，若至伺服器取得玩家資料代表資料庫本身有玩家 Id
					LoginService.Login(OnLogin);
					break;
			}
		}
		void OnRegister()
		{
			LoginService.Login(OnLogin);
		}
		void OnLogin()
		{
			LoginService.ChangeToFBName(GoToMain);
		}

		void GoToMain()
		{
			processManager.ChangeState(ProcessManager.State.MAIN);
		}
		void GoToStageList()
		{
			// Only world war and activity stages have a target; any other activity type leaves the
			// state unchanged.
			if (BattleData.Instance.CurActivityType == ActivityType.WORLD_WAR)
			{
				processManager.ChangeState(ProcessManager.State.BATTLEFIELD);
			}
			else if (BattleData.Instance.CurActivityType == ActivityType.ACTIVITY_STAGE)
			{
				processManager.ChangeState(ProcessManager.State.ACTIVITY);
			}
		}
		void GoToWorldMap()
		{
			processManager.ChangeState(ProcessManager.State.WORLD_WAR);
		}
	}
}
