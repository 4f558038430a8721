/*
 * Emulates the stage completion service. Rewards are computed from stage data first. The activity
 * record is then updated with task progress and saved. After that the player data records the
 * stage, any completed battlefield and the rewards, and is saved. Only then does the response list
 * the rewards. The nested callbacks enforce this order, so the player data is not touched until
 * the activity save finishes.
 */
using System.Collections.Generic;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;

public class StageCompletedEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is StageCompletedRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        StageCompletedRequestDTO request = pRequest as StageCompletedRequestDTO;

        // Computed before any fetch, so a non-numeric StageID makes int.Parse throw before
        // anything is saved.
        Dictionary<string, int> allRewards = GetStageRewards(request.StageID);

        UpdatePlayerActivityData(request, () =>
        {
            UpdatePlayerData(request, allRewards, () =>
            {
                SendResponse(CreateResponse(allRewards));
            });
        });
    }

    private void UpdatePlayerActivityData(StageCompletedRequestDTO pRequest, System.Action pDoneCallback)
    {
        PlayerActivityDataHelper.GetPlayerActivityData((playerActivityData) =>
        {
            PlayerActivityDataHelper.AccumulateRelatedTaskProgress(ref playerActivityData, pRequest);
            // Runs after this stage's progress is applied to the same record, and before that
            // record is saved.
            PlayerActivityDataHelper.AccumulateCompletedTaskAmount(ref playerActivityData);
            PlayerActivityDataHelper.UpdatePlayerActivityData(playerActivityData, pDoneCallback);
        });
    }

    private void UpdatePlayerData(StageCompletedRequestDTO pRequest, Dictionary<string, int> pAllRewards, System.Action pDoneCallback)
    {
        PlayerDataHelper.GetPlayerData((playerData) =>
        {
            // The stage is recorded before the battlefield check, which reads StageCompletedList,
            // so this stage counts toward the battlefield's completion.
            playerData.Information.CompleteStage(pRequest.StageID);
            // A null ExtraInformation passes a null battlefield id to the completion check.
            AddCompletedBattlefieldIfNeeded(ref playerData, pRequest.ExtraInformation?.BattlefieldID);
            PlayerDataHelper.AddRewards(ref playerData, pAllRewards);
            PlayerDataHelper.UpdatePlayerData(playerData, pDoneCallback);
        });
    }

    private Dictionary<string, int> GetStageRewards(string pStageId)
    {
        int stageID = int.Parse(pStageId);
        StageData stageData = StageDataManager.Instance.Find(stageID);
        return GetAllRewards(stageData);
    }

    private Dictionary<string, int> GetAllRewards(StageData pStageData)
    {
        string resourceKey = null;
        Dictionary<string, int> allRewards = new Dictionary<string, int>();

        // Exp is always the first entry, even when its amount is zero.
        resourceKey = IdHelper.GetResourceKey((byte)ResourceType.Exp, null);
        allRewards.Add(resourceKey, pStageData.Exp);
        if (pStageData.Rewards != null)
        {
            foreach (string rewardId in pStageData.Rewards)
            {
                RewardData rewardData = RewardDataManager.Instance.Find(rewardId);
                resourceKey = IdHelper.GetResourceKey((byte)rewardData.RewardType, rewardData.ResourceID);
                // Rewards with the same type and resource id are summed into one entry, so rewards
                // of 50 and 30 for one resource give 80.
                if (allRewards.ContainsKey(resourceKey) == false)
                {
                    allRewards.Add(resourceKey, 0);
                }
                allRewards[resourceKey] += rewardData.RewardAmount;
            }
        }
        return allRewards;
    }

    private void AddCompletedBattlefieldIfNeeded(ref PlayerData rPlayerData, string pBattlefieldID)
    {
        bool isBattlefieldCompleted = BattlefieldDataManager.Instance.IsBattlefieldCompleted(pBattlefieldID, rPlayerData.Information.StageCompletedList);

        if (isBattlefieldCompleted)
        {
            rPlayerData.Information.CompleteBattlefield(pBattlefieldID);
        }
    }


    private StageCompletedResponseDTO CreateResponse(Dictionary<string, int> pAllRewards)
    {
        // Apart from the rewards, the response carries fixed values.
        StageCompletedResponseDTO response = new StageCompletedResponseDTO("0", 0, pAllRewards);
        return response;
    }
}
