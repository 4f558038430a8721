/*
 * Replaces the player's saved formation with the character sequence from the request, saves the
 * player data and then replies true. The sequence is not checked here.
 */
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;

using DataTransferObject = Gunplay.DataTransferObject;

public class FormationEmulator : ServiceEmulator {
	public FormationEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.FormationRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		var request = pRequest as DataTransferObject.FormationRequestDTO;
		PlayerDataHelper.GetPlayerData((PlayerData pPlayerData) => {
			pPlayerData.Information.Formation = request.CharacterSequences;
			PlayerDataHelper.UpdatePlayerData(pPlayerData, () => {
				// The reply is always true once the save callback runs.
				DataTransferObject.BoolResponseDTO response = new DataTransferObject.BoolResponseDTO(true);
				SendResponse(response);
			});
		});
	}
}
