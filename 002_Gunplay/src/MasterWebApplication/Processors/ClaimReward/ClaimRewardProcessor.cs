/*
 * Base class for reward claims. Process loads the player data and then the player activity data,
 * and asks the subclass whether the claim is allowed. When it is, the subclass grants the reward,
 * and then the response is built. Subclasses supply CanClaim and ClaimReward and use the protected
 * helpers to add rewards and save the player data.
 */
namespace MasterWebApplication.Processors.ClaimReward {

	using CosmosDatabaseLibrary.Utility;
	using Gunplay.Data;
	using Gunplay.DataTransferObject;
	using MasterWebApplication.Helpers;
	using MasterWebApplication.Models.DatabaseStructure;
	using System;
	using System.Collections.Generic;

	using DataTransferObject = Gunplay.DataTransferObject;

	public abstract class ClaimRewardProcessor {

		protected abstract ClaimFailReasonType CanClaim(ClaimRewardRequestDTO pRequest, PlayerActivityData pPlayerActivityData);
		protected abstract void ClaimReward(ClaimRewardRequestDTO pRequest, ref PlayerData rPlayerData, PlayerActivityData pPlayerActivityData, Action pDoneCallback);

		protected ClaimRewardProcessor() {
		}

		public void Process(ClaimRewardRequestDTO pRequest, Action<ClaimRewardResponseDTO> pDoneCallback) {
			PlayerDataHelper.GetPlayerData((PlayerData playerData) => {
				PlayerActivityDataHelper.GetPlayerActivityData((playerActivityData) => {
					// Only the activity data is passed to the check; the player data is used for
					// granting the reward and for the reply.
					var claimFailReason = CanClaim(pRequest, playerActivityData);
					if (claimFailReason == ClaimFailReasonType.NONE) {
						ClaimReward(pRequest, ref playerData, playerActivityData, () => {
							// The response is built only after ClaimReward calls back, so it
							// reflects the granted reward.
							OnComplete(claimFailReason, playerData, pDoneCallback);
						});
					} else {
						OnComplete(claimFailReason, playerData, pDoneCallback);
					}
				});
			});
		}

		protected void AddRewardThenUpdatePlayerData(ref PlayerData rPlayerData, RewardData pRewardData, Action pDoneCallback) {
			PlayerDataHelper.AddReward(ref rPlayerData, pRewardData);
			PlayerDataHelper.UpdatePlayerData(rPlayerData, pDoneCallback);
		}

		protected void AddRewardsThenUpdatePlayerData(ref PlayerData rPlayerData, List<RewardData> pRewardDataList, Action pDoneCallback) {
			PlayerDataHelper.AddRewards(ref rPlayerData, pRewardDataList);
			PlayerDataHelper.UpdatePlayerData(rPlayerData, pDoneCallback);
		}

		/// <summary>
		/// Converts the player information with the generic Converter and hands the response to the
		/// callback instead of sending it.
		/// </summary>
		private void OnComplete(ClaimFailReasonType pFailReason, PlayerData pPlayerData, Action<ClaimRewardResponseDTO> pDoneCallback) {
			DataTransferObject.PlayerInformation playerInformation = Converter.Convert<DataTransferObject.PlayerInformation>(pPlayerData.Information);
			ClaimRewardResponseDTO response = new ClaimRewardResponseDTO(pFailReason, playerInformation);
			pDoneCallback?.Invoke(response);
		}

	}

}
