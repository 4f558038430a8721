/*
 * Handles buying one kind of shop goods in steps. A processor builds optional extra state, CanBuy
 * checks the request, GetCostInformation reports the cost, and AfterPay applies the purchase and
 * reports completion through a callback. BasicBuyGoodsProcessor fixes the check order (already
 * owned, then affordable) and takes prices from a PurchasableGoodsData lookup. Character purchases
 * add a team member, equip purchases add goods to the member named in ExtraParameter, and
 * battlefield goods always pass at zero cost.
 */
using Gunplay.DataTransferObject;
using Gunplay.Data;
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;
using MasterWebApplication.Models.GameDataStructure.CustomStructure;
using CosmosDatabaseLibrary.Utility;
using System;
using TeamMemberData = MasterWebApplication.Models.DatabaseStructure.TeamMemberData;

namespace MasterWebApplication.Processors.BuyGoods
{
    /// <summary>
    /// Stores the resource type as its byte value, the same code PlayerInformation uses as a
    /// Currencies key.
    /// </summary>
    public class CostInformation
    {
        public CostInformation(ResourceType pCostType, int pAmount)
        {
            CurrencyCode = (byte)pCostType;
            Amount = pAmount;
        }

        public byte CurrencyCode { get; private set; }
        public int Amount { get; private set; }
    }

    // 因為商業邏輯還不確定, 因此把常用的邏輯封裝 (Wrapping) 成 API 讓子類別呼叫
    public abstract class BuyGoodsProcessor
    {
        /// <summary>
        /// Whatever this returns is passed unchanged as pExtraStatus to CanBuy and AfterPay; every
        /// implementation here returns null.
        /// </summary>
        public abstract object CreateExtraStatusIfNeeded(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData);
        public abstract BuyFailReasonType CanBuy(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData, object pExtraStatus);
        // 價格是動態的，預留去呼叫外部 Web Server Model 作計算
        public abstract CostInformation GetCostInformation(BuyGoodsRequestDTO pRequest);
        /// <summary>
        /// The implementations that change the player edit rPlayerData, save it through
        /// PlayerDataHelper, and report a null result.
        /// </summary>
        public abstract void AfterPay(BuyGoodsRequestDTO pRequest, ref PlayerData rPlayerData, object pExtraStatus, Action<object> pDoneCallback);
        public abstract bool IsImmediateUsed();

        /// <summary>
        /// Uses the subclass's cost, so a currency the player has never held counts as 0 and fails
        /// any positive price.
        /// </summary>
        protected bool IsCurrencyEnough(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData)
        {
            CostInformation tCostInfo = GetCostInformation(pRequest);
            return pPlayerData.Information.CanPay(tCostInfo.CurrencyCode, tCostInfo.Amount);
        }
    }

    public abstract class BasicBuyGoodsProcessor : BuyGoodsProcessor
    {
        public override object CreateExtraStatusIfNeeded(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData)
        {
            return null;
        }
        /// <summary>
        /// Ownership is checked before price, so goods already owned report GOODS_HAS_BOUGHT even
        /// when the player also cannot afford them.
        /// </summary>
        public override BuyFailReasonType CanBuy(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData, object pExtraStatus)
        {
            if (HasGoodsBought(pRequest, pPlayerData))
            {
                return BuyFailReasonType.GOODS_HAS_BOUGHT;
            }
            if (!IsCurrencyEnough(pRequest, pPlayerData))
            {
                return BuyFailReasonType.NOT_ENOUGH_CURRENCY;
            }
            return BuyFailReasonType.NONE;
        }

        protected abstract bool HasGoodsBought(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData);
        public abstract PurchasableGoodsData GetPurchasableGoodsData(string pGoodsId);

        /// <summary>
        /// The cost is the fixed price and price type from the goods record.
        /// </summary>
        public override CostInformation GetCostInformation(BuyGoodsRequestDTO pRequest)
        {
            var tPurchasableGoodsData = GetPurchasableGoodsData(pRequest.GoodsId);
            return new CostInformation(tPurchasableGoodsData.PriceType, tPurchasableGoodsData.Price);
        }

        public override bool IsImmediateUsed()
        {
            return false;
        }

        /// <summary>
        /// ExtraParameter carries the member Id; an unknown member counts as not owned.
        /// </summary>
        protected bool HasMemberPurchased(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData, CharacterWearing pGoodsType)
        {
            string tMemberId = pRequest.ExtraParameter;
            return pPlayerData.Information.IsMemberOwned(pGoodsType, tMemberId, pRequest.GoodsId);
        }

        /// <summary>
        /// Adds the goods at level 1 to the member's inventory, or leaves it unchanged if they are
        /// already there. It then hands pDoneCallback to PlayerDataHelper.UpdatePlayerData.
        /// </summary>
        protected void BuyMemberGoodsThenUpdatePlayerData(BuyGoodsRequestDTO pRequest, ref PlayerData rPlayerData, object pExtraStatus, CharacterWearing pGoodsType, Action pDoneCallback)
        {
            string tMemberId = pRequest.ExtraParameter;
            rPlayerData.Information.BuyMemberGoods(tMemberId, pGoodsType, pRequest.GoodsId);
            PlayerDataHelper.UpdatePlayerData(rPlayerData, pDoneCallback);
        }
    }

    public class BuyCharacterProcessor : BasicBuyGoodsProcessor
    {
        /// <summary>
        /// For characters, GoodsId is the ally id, matched against each member's AllyId.
        /// </summary>
        protected override bool HasGoodsBought(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData)
        {
            string tAllyId = pRequest.GoodsId;
            return pPlayerData.Information.HasTeamMember(tAllyId);
        }

        public override PurchasableGoodsData GetPurchasableGoodsData(string pGoodsId)
        {
            // int.Parse throws FormatException when the goods id is not numeric.
            int tAllyId = int.Parse(pGoodsId);
            AllyData tAllyData = AllyDataManager.Instance.Find(tAllyId);
            return Converter.Convert<PurchasableGoodsData>(tAllyData);

        }

        /// <summary>
        /// Builds a new member from the ally id, appends it, saves, and reports a null result.
        /// </summary>
        public override void AfterPay(BuyGoodsRequestDTO pRequest, ref PlayerData rPlayerData, object pExtraStatus, Action<object> pDoneCallback)
        {
            TeamMemberData tTeamMemberData = CharacterHelper.CreateTeamMemberData(pRequest.GoodsId);
            rPlayerData.Information.AddTeamMember(tTeamMemberData);
            PlayerDataHelper.UpdatePlayerData(rPlayerData, () =>
            {
                if (pDoneCallback != null) pDoneCallback(null);
            });
        }
    }

    public class BuyEquipProcessor : BasicBuyGoodsProcessor
    {
        protected override bool HasGoodsBought(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData)
        {
            return HasMemberPurchased(pRequest, pPlayerData, CharacterWearing.EQUIP);
        }

        public override PurchasableGoodsData GetPurchasableGoodsData(string pGoodsId)
        {
            return GoodsDataHelper.GetGoodsData(CharacterWearing.EQUIP, pGoodsId);
        }

        public override void AfterPay(BuyGoodsRequestDTO pRequest, ref PlayerData rPlayerData, object pExtraStatus, Action<object> pDoneCallback)
        {
            BuyMemberGoodsThenUpdatePlayerData(pRequest, ref rPlayerData, pExtraStatus, CharacterWearing.EQUIP, () =>
            {
                if (pDoneCallback != null) pDoneCallback(null);
            });
        }
    }

    public class BuyBattlefieldGoodsProcessor : BuyGoodsProcessor
    {
        public override object CreateExtraStatusIfNeeded(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData)
        {
            return null;
        }
        /// <summary>
        /// Always allows the purchase, with no ownership or currency check.
        /// </summary>
        public override BuyFailReasonType CanBuy(BuyGoodsRequestDTO pRequest, PlayerData pPlayerData, object pExtraStatus)
        {
            return BuyFailReasonType.NONE;
        }

        public override CostInformation GetCostInformation(BuyGoodsRequestDTO pRequest)
        {
            BattlefieldGoodsData tBattlefieldGoodsData = BattlefieldGoodsDataManager.Instance.Find(pRequest.GoodsId);
            // Only the currency type comes from the record, and the amount is 0, so CanPay passes
            // whenever the stored balance is not negative.
            return new CostInformation((ResourceType)tBattlefieldGoodsData.CostType, 0);
        }
        /// <summary>
        /// Changes no player data and completes at once with a null result.
        /// </summary>
        public override void AfterPay(BuyGoodsRequestDTO pRequest, ref PlayerData rPlayerData, object pExtraStatus, Action<object> pDoneCallback)
        {
            if (pDoneCallback != null) pDoneCallback(null);
        }

        public override bool IsImmediateUsed()
        {
            return true;
        }
    }
}
