/*
 * Handles login by getting or creating the player data, then getting or creating the activity data
 * keyed by the player's name. It replies with the player information converted for transfer.
 */
using DataTransferObject = Gunplay.DataTransferObject;

using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;

public class LoginEmulator : ServiceEmulator {
	public LoginEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.LoginRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		PlayerDataHelper.GetOrCreateData((PlayerData pPlayerData) => {
			// This call only makes sure the activity data exists; the activity data is not used in
			// the response.
			PlayerActivityDataHelper.GetOrCreatePlayerActivityData(pPlayerData.Information.Name, (PlayerActivityData pPlayerActivityData) => {
				DataTransferObject.PlayerInformation playerInformation = PlayerInformationHelper.ConvertData(pPlayerData.Information);
				DataTransferObject.LoginResponseDTO response = new DataTransferObject.LoginResponseDTO(playerInformation);
				SendResponse(response);
			});
		});
	}
}
