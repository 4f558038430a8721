/*
 * Holds the weapon purchase rules for the buy flow. Each step delegates to the shared base helpers
 * with the weapon wearing type, so the owned check, the goods data lookup and the post-payment
 * update all work on weapons.
 */
namespace MasterWebApplication.Processors.BuyGoods {

	using MasterWebApplication.Helpers;
	using MasterWebApplication.Models.DatabaseStructure;
	using MasterWebApplication.Models.GameDataStructure.CustomStructure;
	using System;

	using DataTransferObject = Gunplay.DataTransferObject;

	public class BuyWeaponProcessor : BasicBuyGoodsProcessor {
		public BuyWeaponProcessor() {
		}

		protected override bool HasGoodsBought(DataTransferObject.BuyGoodsRequestDTO pRequest, PlayerData pPlayerData) {
			return HasMemberPurchased(pRequest, pPlayerData, DataTransferObject.CharacterWearing.WEAPON);
		}

		public override PurchasableGoodsData GetPurchasableGoodsData(string pGoodsId) {
			return GoodsDataHelper.GetGoodsData(DataTransferObject.CharacterWearing.WEAPON, pGoodsId);
		}

		public override void AfterPay(DataTransferObject.BuyGoodsRequestDTO pRequest, ref PlayerData rPlayerData, object pExtraStatus, Action<object> pDoneCallback) {
			// Passes null as the performance object, so the buy response for a weapon carries
			// none.
			BuyMemberGoodsThenUpdatePlayerData(pRequest, ref rPlayerData,
				pExtraStatus, DataTransferObject.CharacterWearing.WEAPON, () => pDoneCallback?.Invoke(null));
		}
	}

}
