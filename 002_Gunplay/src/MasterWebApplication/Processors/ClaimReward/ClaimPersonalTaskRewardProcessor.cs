/*
 * Holds the claim rules for personal tasks. The check looks up the task settings and the player's
 * status for that task. It accepts only an unclaimed task that has a reward set and whose value
 * has reached the threshold. Claiming grants the task's reward and saves the player data, then
 * marks the task as received and saves the activity data.
 */
namespace MasterWebApplication.Processors.ClaimReward {
	using CosmosDatabaseLibrary.Utility;
	using Gunplay.Data;
	using Gunplay.DataTransferObject;
	using MasterWebApplication.Helpers;
	using MasterWebApplication.Models.DatabaseStructure;
	using System;

	using DataTransferObject = Gunplay.DataTransferObject;
	using TaskCurrentStatus = MasterWebApplication.Models.DatabaseStructure.TaskCurrentStatus;

	public class ClaimPersonalTaskRewardProcessor : ClaimRewardProcessor {

		public ClaimPersonalTaskRewardProcessor() {
		}

		protected override ClaimFailReasonType CanClaim(ClaimRewardRequestDTO pRequest, PlayerActivityData pPlayerActivityData) {
			string taskId = pRequest.Id;
			PersonalTaskData taskData = PersonalTaskTaskDataHelper.GetTaskData(taskId);

			if (taskData == null) {
				return ClaimFailReasonType.NOT_FOUND_SETTING;
			}

			// The status is looked up by the ID from the task settings, not by the id in the
			// request.
			var taskStatus = GetTaskStatus(pRequest, taskData.ID, pPlayerActivityData);

			if (taskStatus == null) {
				return ClaimFailReasonType.NOT_FOUND_STATUS_DATA;
			}
			if (taskStatus.HasReceivedReward) {
				return ClaimFailReasonType.HAS_RECEIVED_REWARD;
			}
			// The value must be at least the threshold. For example, a threshold of 10 accepts a
			// value of 10 but rejects 9.
			if (taskStatus.CurrentValue < taskData.ThresholdValue) {
				return ClaimFailReasonType.NOT_REACHED_THRESHOLD;
			}

			string rewardId = taskData.RewardID;
			if (string.IsNullOrEmpty(rewardId)) {
				return ClaimFailReasonType.NO_SET_REWARD;
			}
			return ClaimFailReasonType.NONE;
		}

		protected override void ClaimReward(ClaimRewardRequestDTO pRequest, ref PlayerData rPlayerData, PlayerActivityData pPlayerActivityData, Action pDoneCallback) {
			string taskId = pRequest.Id;
			// The settings are looked up again. This relies on CanClaim having returned NONE for
			// the same request, so taskData is not null here.
			PersonalTaskData taskData = PersonalTaskTaskDataHelper.GetTaskData(taskId);
			string rewardId = taskData.RewardID;
			RewardData rewardData = RewardDataHelper.GetRewardData(rewardId);
			AddRewardThenUpdatePlayerData(ref rPlayerData, rewardData, () => {
				pPlayerActivityData.EnableReceivedTaskReward(taskId);
				PlayerActivityDataHelper.UpdatePlayerActivityData(pPlayerActivityData, pDoneCallback);
			});
		}

		private TaskCurrentStatus GetTaskStatus(ClaimRewardRequestDTO pRequest, string pTaskId, PlayerActivityData pActivityData) {
			TaskCurrentStatus status = null;
			if (pActivityData != null) {
				status = TaskCurrentStatusHelper.GetStatus(pActivityData.Information.PersonalTaskStatuses, pTaskId);
			}
			return status;
		}
	}

}
