/*
 * Emulates the world war activity status service. After printing an obsolete-service prompt and
 * fetching the player's camp, it responds with the fixed war name, that camp and an empty buff
 * time map.
 */
using System.Collections.Generic;
using Gunplay.DataTransferObject;
using Gunplay.Game;
using MasterWebApplication.Helpers;

public class WorldWarActivityStatusEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is WorldWarActivityStatusRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        ObsoletePromptUtility.PrintPrompt<WorldWarActivityStatusRequestDTO>();

        PlayerActivityDataHelper.GetPlayerCamp((playerCamp) =>
        {
            WorldWarActivityStatusResponseDTO response = new WorldWarActivityStatusResponseDTO(ServerConstant.WAR_NAME, playerCamp, new Dictionary<string, List<BuffTime>>());

            SendResponse(response);
        });
    }
}
