/*
 * Records which camp the player joins. It loads the player activity data, stores the requested
 * camp, saves the data, and replies with the fixed flags true and false once the save calls back.
 */
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;

using DataTransferObject = Gunplay.DataTransferObject;

public class JoinCampEmulator : ServiceEmulator {
	public JoinCampEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.JoinCampRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		var request = pRequest as DataTransferObject.JoinCampRequestDTO;

		PlayerActivityDataHelper.GetPlayerActivityData((PlayerActivityData playerActivityData) => {
			// The camp is stored as a byte, so its value is expected to stay within 0 to 255.
			playerActivityData.Information.Camp = (byte) request.Camp;
			PlayerActivityDataHelper.UpdatePlayerActivityData(playerActivityData, () => {
				DataTransferObject.JoinCampResponseDTO response = new DataTransferObject.JoinCampResponseDTO(true, false);
				SendResponse(response);
			});
		});
	}
}
