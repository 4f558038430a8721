/*
 * Changes what a team member wears. It resolves the requested wearing data, loads the player data,
 * and checks that the item is supported and unlocked; only then does it update the member and
 * save. Every reply carries the fail reason and the current player information, whether or not
 * anything changed.
 */
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;
using Gunplay.DataTransferObject;

using DataTransferObject = Gunplay.DataTransferObject;
using WearingData = MasterWebApplication.Models.DatabaseStructure.WearingData;

public class EquipEmulator : ServiceEmulator {
	public EquipEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.EquipRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		var request = pRequest as DataTransferObject.EquipRequestDTO;
		// Resolved before the player is loaded. A null result is reported later as an unsupported
		// wearing instead of being thrown.
		var wearingData = CharacterWearingDataHelper.GetWearingData(request.WearingType, request.EquipData);

		PlayerDataHelper.GetPlayerData((PlayerData playerData) => {
			var equipFailReason = CanEquip(request, playerData, wearingData);
			if (equipFailReason == DataTransferObject.EquipFailReasonType.NONE) {
				playerData.Information.ChangeMemberWearing(request.WearingType, request.MemberId, wearingData);
				// The reply waits for the save callback, so the returned information matches what
				// was stored.
				PlayerDataHelper.UpdatePlayerData(playerData, () => {
					OnComplete(equipFailReason, playerData);
				});
			} else {
				OnComplete(equipFailReason, playerData);
			}
		});
	}

	/// <summary>
	/// The null wearing check comes first, so the unlock check never reads Id from a null object.
	/// </summary>
	private DataTransferObject.EquipFailReasonType CanEquip(DataTransferObject.EquipRequestDTO pRequest, PlayerData pPlayerData, WearingData pWearingData) {
		if (pWearingData == null) {
			return DataTransferObject.EquipFailReasonType.UNSUPPORTED_WEARING;
		}
		if (!WearingUnlockChecker.HasUnlocked(pPlayerData, pRequest.WearingType, pRequest.MemberId, pWearingData.Id)) {
			return DataTransferObject.EquipFailReasonType.UNLOCK_NOT_YET;
		}
		return DataTransferObject.EquipFailReasonType.NONE;
	}

	private void OnComplete(DataTransferObject.EquipFailReasonType pFailReason, PlayerData pPlayerData) {
		DataTransferObject.PlayerInformation playerInformation = PlayerInformationHelper.ConvertData(pPlayerData.Information);
		DataTransferObject.EquipResponseDTO response = new DataTransferObject.EquipResponseDTO(pFailReason, playerInformation);
		SendResponse(response);
	}
}
