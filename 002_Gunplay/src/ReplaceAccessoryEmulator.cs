/*
 * Emulates the accessory replacement service. After the stored player data is fetched
 * asynchronously, it checks that the goods is unlocked for the member and that the requested slot
 * exists. It then replaces the accessory on the member, saves, and responds with the updated
 * member. A failed check responds at once with the reason and no member data, without saving.
 */
using CosmosDatabaseLibrary.Utility;
using Gunplay.DataTransferObject;
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;
using MasterWebApplication.Models.GameDataStructure.CustomStructure;
using TeamMemberData = MasterWebApplication.Models.DatabaseStructure.TeamMemberData;

public class ReplaceAccessoryEmulator : ServiceEmulator
{
    public override bool IsSupport(object pRequest)
    {
        return pRequest is ReplaceAccessoryRequestDTO;
    }

    public override void OnRequest(object pRequest)
    {
        ReplaceAccessoryRequestDTO request = pRequest as ReplaceAccessoryRequestDTO;

        PlayerDataHelper.GetPlayerData((playerData) =>
        {
            ReplaceAccessoryFailReasonType replaceFailReason = CanReplace(request, playerData, request.GoodsId);

            if (replaceFailReason == ReplaceAccessoryFailReasonType.NONE)
            {
                // Begin # Replace Action 
                TeamMemberData updatedData = playerData.Information.ReplaceMemberAccessory(request.MemberId, request.WearingType, request.GoodsId, request.ReplacedSlot);
                // End # Replace Action

                PlayerDataHelper.UpdatePlayerData(playerData, () =>
                {
                    // The member data returned by the replacement is converted into the response
                    // only after the save finishes.
                    OnComplete(replaceFailReason, updatedData);
                });
            }
            else
            {
                // The failure path persists nothing and sends no member data.
                OnComplete(replaceFailReason, null);
            }
        });
    }

    /// <summary>
    /// Unlock is checked first, so a locked item reports UNLOCK_NOT_YET whatever slot was
    /// requested.
    /// </summary>
    private ReplaceAccessoryFailReasonType CanReplace(ReplaceAccessoryRequestDTO pRequest, PlayerData pPlayerData, string pWearingId)
    {
        if (WearingUnlockChecker.HasUnlocked(pPlayerData, pRequest.WearingType, pRequest.MemberId, pWearingId) == false)
        {
            return ReplaceAccessoryFailReasonType.UNLOCK_NOT_YET;
        }

        // Missing goods data gives 0 slots, so every non-negative index fails here. With 3 slots,
        // indices 0 to 2 pass.
        int slotAmount = GetSlotAmount(pRequest.GoodsId, pRequest.WearingType);
        if(pRequest.ReplacedSlot >= slotAmount)
        {
            return ReplaceAccessoryFailReasonType.SLOT_INDEX_OVER_THAN_AMOUNT;
        }

        return ReplaceAccessoryFailReasonType.NONE;
    }

    private int GetSlotAmount(string pWearingId, CharacterWearing pWearingType)
    {
        PurchasableGoodsWithAccessoryData goodsData = GoodsDataHelper.GetGoodsData(pWearingType, pWearingId);
        if (goodsData != null)
        {
            return goodsData.Slot;
        }

        return 0;
    }

    private void OnComplete(ReplaceAccessoryFailReasonType pFailReason, TeamMemberData pUpdatedData)
    {
        Gunplay.DataTransferObject.TeamMemberData convertedData = Converter.Convert<Gunplay.DataTransferObject.TeamMemberData>(pUpdatedData);

        ReplaceAccessoryResponseDTO response = new ReplaceAccessoryResponseDTO(pFailReason, convertedData);

        SendResponse(response);
    }
}
