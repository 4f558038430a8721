/*
 * Runs the main menu. On entry it asks the server for the world war time left and stores the
 * resulting expiry time. It then either shows the menu panel or, if the first stage has not been
 * passed yet, moves straight to the world war state. Menu buttons switch to other states. The task
 * button loads personal task status from the server into a task panel, whose receive button claims
 * a reward. A claimed reward whose type equals CHARACTER_REWARD_TYPE opens the character unlock
 * panel; any other reward plays a click sound.
 */
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.UI;
using System;
using UnityEngine;

namespace Gunplay.Feature
{
	public class MainState : FeatureBaseState
	{
	#region |Fields|
		/// <summary>
		/// Compared with RewardData.RewardType to decide whether a claimed reward opens the
		/// character unlock panel.
		/// </summary>
		const int CHARACTER_REWARD_TYPE = 20;

		MainUI mainUI;

		BattlefieldState battlefieldState;

		PersonalTaskUI personalTaskUI;
	#endregion


		public MainState(ProcessManager pProcessManager) : base(pProcessManager) {}

	    public override void OnEnter()
		{
			battlefieldState = processManager.GetState(ProcessManager.State.BATTLEFIELD) as BattlefieldState;

			//	向伺服器取得剩餘時間
			ActivityStatusRequestDTO activityStatusRequest = new ActivityStatusRequestDTO(MainData.Instance.UserData);
			// The reply is applied whenever it arrives, whichever branch below runs, and no
			// loading overlay is shown for this request.
			HTTPHandler.Instance.SendThenReceive<ActivityStatusResponseDTO>(activityStatusRequest, (ActivityStatusResponseDTO pTimeLeftResponse) =>
			{
				BattleData.Instance.SetWarExpireTime(TimeUtility.CalculateClientExpireTime(pTimeLeftResponse.GetWorldWarTimeLeft()));
			});

			// mainUI is only assigned on the menu branch, which is why OnExit checks it for null
			// before hiding and unhooking.
			bool firstStagePassed = PlayerPrefsManager.GetKey<bool>("FirstStagePassed");
			if (firstStagePassed == true)
			{
				//	顯示選單
				mainUI = UIManager.GetUI("Main/MainUI", UIManager.CanvasTarget.MAIN) as MainUI;

				mainUI.OnWorldWarButtonCallback += OnWorldWarButton;
				mainUI.OnTeamButtonCallback += OnTeamButton;
				mainUI.OnEquipButtonCallback += OnEquipButton;
				mainUI.OnMailButtonCallback += OnMailButton;
				mainUI.OnActivityButtonCallback += OnActivityButton;
				mainUI.OnSettingButtonCallback += OnSettingButton;
				mainUI.OnTaskButtonCallback += OnTaskButton;

				UIManager.ShowUI("Main/MainUI");
			}
			else
			{
				//	進入區域戰創造首位阿米兒
				processManager.ChangeState(ProcessManager.State.WORLD_WAR);
			}
	    }
		public override void OnExit()
		{
			base.OnExit();

			if (mainUI != null)
			{
				UIManager.HideUI("Main/MainUI");

				mainUI.OnWorldWarButtonCallback -= OnWorldWarButton;
				mainUI.OnTeamButtonCallback -= OnTeamButton;
				mainUI.OnEquipButtonCallback -= OnEquipButton;
				mainUI.OnMailButtonCallback -= OnMailButton;
				mainUI.OnActivityButtonCallback -= OnActivityButton;
				mainUI.OnSettingButtonCallback -= OnSettingButton;
				mainUI.OnTaskButtonCallback -= OnTaskButton;
			}
			if (personalTaskUI != null)
			{
				UIManager.HideUI("WorldWar/PersonalTaskUI");
				personalTaskUI.OnReceiveButtonCallback = null;
			}
		}

		void OnWorldWarButton()
		{
			AudioController.Instance.PlayDefaultClick();

			processManager.ChangeState(ProcessManager.State.WORLD_WAR);
		}
		void OnTeamButton()
		{
			AudioController.Instance.PlayDefaultClick();

			processManager.ChangeState(ProcessManager.State.TEAM);
		}
		void OnEquipButton()
		{
			AudioController.Instance.PlayDefaultClick();

			processManager.ChangeState(ProcessManager.State.EQUIP);
		}
		/// <summary>
		/// Unlike the other menu buttons, mail and activity switch state without a click sound.
		/// </summary>
		void OnMailButton()
		{
			processManager.ChangeState(ProcessManager.State.MAIL);
		}
		void OnActivityButton()
		{
			processManager.ChangeState(ProcessManager.State.ACTIVITY);
		}
		void OnSettingButton()
		{
			AudioController.Instance.PlayDefaultClick();

			processManager.ChangeState(ProcessManager.State.SETTING);
		}
		/// <summary>
		/// Shows the loading overlay and requests personal task statuses with empty extra
		/// arguments. The reply fills and shows the task panel. The receive callback is assigned
		/// rather than added, so repeated opens keep a single handler.
		/// </summary>
		void OnTaskButton()
		{
			AudioController.Instance.PlayDefaultClick();

			UIService.ShowLoadingUI();

			TaskStatusRequestDTO taskStatusRequestDTO = new TaskStatusRequestDTO(MainData.Instance.UserData, TaskType.ACTIVITY_PERSONAL_TASK, string.Empty, string.Empty);

			HTTPHandler.Instance.SendThenReceive<TaskStatusResponseDTO>(taskStatusRequestDTO, (TaskStatusResponseDTO pTaskStatusResponse) =>
			{
				UIService.HideLoadingUI();

				string debugMsg = pTaskStatusResponse.ToDebugMessage();
				Debug.Log(debugMsg);

				personalTaskUI = UIManager.GetUI("WorldWar/PersonalTaskUI", UIManager.CanvasTarget.MAIN) as PersonalTaskUI;
				personalTaskUI.SetPersonalTaskStatuses(pTaskStatusResponse.TaskStatuses);

				personalTaskUI.OnReceiveButtonCallback = OnReceiveButton;

				UIManager.ShowUI("WorldWar/PersonalTaskUI");
			});
		}
		void OnReceiveButton(string pPersonalTaskID, Action pOnSuccessCallback)
		{
			UIService.ShowLoadingUI();

			ClaimRewardRequestDTO claimRewardRequestDTO = new ClaimRewardRequestDTO(MainData.Instance.UserData, ClaimType.PERSONAL_TASK, pPersonalTaskID, -1);

			HTTPHandler.Instance.SendThenReceive<ClaimRewardResponseDTO>(claimRewardRequestDTO, (ClaimRewardResponseDTO pClaimRewardResponse) =>
			{
				UIService.HideLoadingUI();

				string debugMsg = pClaimRewardResponse.ToDebugMessage();
				// On success, player information is updated and the panel's callback runs before
				// the reward is looked up locally to choose the follow-up.
				if (pClaimRewardResponse.FailReason == ClaimFailReasonType.NONE)
				{
					Debug.Log(debugMsg);

					MainData.Instance.UpdatePlayerInformation(pClaimRewardResponse.Information);

					if (pOnSuccessCallback != null)
					{
						pOnSuccessCallback();
					}

					RewardData rewardData = GetRewardData(pPersonalTaskID);
					if (rewardData.RewardType == CHARACTER_REWARD_TYPE)
					{
						AudioController.Instance.PlaySound(SoundType.character_unlock_01.ToString());
						//  開啟角色解鎖畫面
						UnlockCharacterUI unlockCharacterUI = UIManager.GetUI("Main/UnlockCharacterUI", UIManager.CanvasTarget.MAIN) as UnlockCharacterUI;
						UIManager.ShowUI(unlockCharacterUI);
						// The reward's ResourceID is parsed as an int character ID for the unlock
						// panel, whose close callback hides the panel again. int.Parse throws
						// FormatException if the ID is not numeric.
						unlockCharacterUI.SetDisplayCharacter(int.Parse(rewardData.ResourceID), () =>
						{
							UIManager.HideUI(unlockCharacterUI);
						});
					}
					else
					{
						AudioController.Instance.PlaySound(SoundType.click_03.ToString());
					}
				}
				else
				{
					Debug.LogError(debugMsg);
				}
			});
		}

		/// <summary>
		/// Resolves the task's reward through two local lookups: task ID to personal task data,
		/// then its RewardID to reward data.
		/// </summary>
		RewardData GetRewardData(string pPersonalTaskID)
		{
			PersonalTaskData personalTaskData = PersonalTaskDataManager.Instance.Find(pPersonalTaskID);
			RewardData rewardData = RewardDataManager.Instance.Find(personalTaskData.RewardID);

			return rewardData;
		}
	}
}
