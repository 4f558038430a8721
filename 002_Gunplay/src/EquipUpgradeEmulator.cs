/*
 * Raises one member's goods by a level. It reads the current level, looks up the upgrade data for
 * that level, works out which resources are short and decides whether the upgrade may go ahead.
 * When it may, it pays, raises the level and saves before replying; otherwise it replies at once.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;
using EvtaRio.Library;
using System.Collections.Generic;

using DataTransferObject = Gunplay.DataTransferObject;

public class EquipUpgradeEmulator : ServiceEmulator {
	public EquipUpgradeEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.EquipUpgradeRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		var request = pRequest as DataTransferObject.EquipUpgradeRequestDTO;

		PlayerDataHelper.GetPlayerData((PlayerData playerData) => {
			int currentGoodsLevel = playerData.Information.GetMemberGoodsLevel(request.MemberId, request.WearingType, request.GoodsId);
			// A null result means there is no upgrade data for this level, and CanUpgrade reports
			// that as the maximum level.
			UpgradableGoodsData upgradableGoodsData = UpgradableGoodsDataHelper.GetUpgradableGoodsData(request.WearingType, request.GoodsId, currentGoodsLevel);

			// Computed before the checks and sent in both branches, so the reply lists missing
			// resources even when another reason fails.
			var insufficientResources = GetInsufficientResources(upgradableGoodsData, playerData);
			var upgradeFailReason = CanUpgrade(request, playerData, upgradableGoodsData, insufficientResources);

			if (upgradeFailReason == DataTransferObject.EquipUpgradeFailReasonType.NONE) {
				// Both the payment and the level change are made on the loaded player data, which
				// UpdatePlayerData then saves before the reply.
				PayResources(upgradableGoodsData, ref playerData);
				playerData.Information.UpgradeMemberGoods(request.MemberId, request.WearingType, request.GoodsId);
				PlayerDataHelper.UpdatePlayerData(playerData, () => {
					OnComplete(upgradeFailReason, insufficientResources, playerData);
				});
			} else {
				OnComplete(upgradeFailReason, insufficientResources, playerData);
			}
		});
	}

	/// <summary>
	/// The rules run in a fixed order and the first one that fails wins: unlock, then max level,
	/// then materials. For example, a locked item at max level reports UNLOCK_NOT_YET.
	/// </summary>
	private DataTransferObject.EquipUpgradeFailReasonType CanUpgrade(
			DataTransferObject.EquipUpgradeRequestDTO pRequest, PlayerData pPlayerData,
			UpgradableGoodsData pUpgradableGoodsData, Dictionary<string, int> pInsufficientResources) {
		if (!WearingUnlockChecker.HasUnlocked(pPlayerData, pRequest.WearingType, pRequest.MemberId, pRequest.GoodsId)) {
			return DataTransferObject.EquipUpgradeFailReasonType.UNLOCK_NOT_YET;
		}
		if (pUpgradableGoodsData == null) {
			return DataTransferObject.EquipUpgradeFailReasonType.LEVEL_MAX;
		}
		if (pInsufficientResources.Count > 0) {
			return DataTransferObject.EquipUpgradeFailReasonType.NOT_ENOUGH_MATERIALS;
		}
		return DataTransferObject.EquipUpgradeFailReasonType.NONE;
	}

	/// <summary>
	/// Returns an empty map when there is no upgrade data, so a max-level item never also reports
	/// missing materials.
	/// </summary>
	private Dictionary<string, int> GetInsufficientResources(UpgradableGoodsData pUpgradableGoodsData, PlayerData pPlayerData) {
		Dictionary<string, int> insufficientResources = new Dictionary<string, int>();
		if (pUpgradableGoodsData != null) {
			insufficientResources = PlayerDataHelper.GetInsufficientResources(pPlayerData, pUpgradableGoodsData.Materials, pUpgradableGoodsData.Price);
		}
		return insufficientResources;
	}

	/// <summary>
	/// Pays nothing when there is no upgrade data. The caller reaches this only after CanUpgrade
	/// returned NONE, and that result already rules out null.
	/// </summary>
	private void PayResources(UpgradableGoodsData pUpgradableGoodsData, ref PlayerData rPlayerData) {
		if (pUpgradableGoodsData != null) {
			PlayerDataHelper.PayResources(ref rPlayerData, pUpgradableGoodsData.Materials, pUpgradableGoodsData.Price);
		}
	}

	private void OnComplete(DataTransferObject.EquipUpgradeFailReasonType pFailReason, Dictionary<string, int> pInsufficientResources, PlayerData pPlayerData) {
		DataTransferObject.PlayerInformation playerInformation = PlayerInformationHelper.ConvertData(pPlayerData.Information);
		DataTransferObject.EquipUpgradeResponseDTO response = new DataTransferObject.EquipUpgradeResponseDTO(pFailReason, pInsufficientResources, playerInformation);
		SendResponse(response);
	}
}
