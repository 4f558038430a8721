/*
 * Emulates the score service with placeholder data: after printing an obsolete-service prompt, it
 * gives each battlefield id a pair of zeros.
 */
using System.Collections.Generic;
using Gunplay.Data;
using Gunplay.DataTransferObject;
public class ScoreEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is ScoreRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        ObsoletePromptUtility.PrintPrompt<ScoreRequestDTO>();

        BattlefieldData[] battlefields = BattlefieldDataManager.Instance.ToArray();
        List<List<int>> scores = new List<List<int>>
        {
            new List<int>{0,0},
            new List<int>{0,0},
            new List<int>{0,0}
        };

        Dictionary<string, List<int>> scoreInfo = new Dictionary<string, List<int>>();
        for (int i = 0; i < battlefields.Length; i++)
        {
            // Entries cycle through the three lists by index, so battlefields 0 and 3 share one
            // list instance. A repeated battlefield id makes Add throw.
            scoreInfo.Add(battlefields[i].ID, scores[i%scores.Count]);
        }

        ScoreResponseDTO response = new ScoreResponseDTO(scoreInfo);

        SendResponse(response);
    }
}
