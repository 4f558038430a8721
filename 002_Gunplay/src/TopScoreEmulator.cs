/*
 * Emulates the leaderboard service after fetching the player's camp. The player's own entry, built
 * with the fixed values 1 and 0, serves as both the self entry and the only list entry.
 */
using System.Collections.Generic;
using Gunplay.DataTransferObject;
using Gunplay.Game;
using MasterWebApplication.Helpers;

public class TopScoreEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is TopScoreRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        ObsoletePromptUtility.PrintPrompt<TopScoreRequestDTO>();

        PlayerActivityDataHelper.GetPlayerCamp((playerCamp) =>
        {
            LeaderboardData leaderboardData = new LeaderboardData(PlayerInformationHelper.GetClientPlayerName(), 1, 0, playerCamp);
            TopScoreResponseDTO response = new TopScoreResponseDTO(leaderboardData, new List<LeaderboardData>(){ leaderboardData });
            SendResponse(response);
        });
    }
}
