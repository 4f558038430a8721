/*
 * Handles a purchase by choosing a processor for the goods type, loading the player data and
 * letting that processor decide whether the purchase is allowed. On success it pays the cost,
 * saves the player, runs the processor's post-payment step and then replies. On failure it replies
 * at once with the reason and the unchanged player information.
 */
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.DatabaseStructure;
using MasterWebApplication.Processors.BuyGoods;
using System;

using DataTransferObject = Gunplay.DataTransferObject;

public class BuyGoodsEmulator : ServiceEmulator {
	public BuyGoodsEmulator() {
	}

	public override bool IsSupport(object pRequest) {
		return pRequest is DataTransferObject.BuyGoodsRequestDTO;
	}

	public override void OnRequest(object pRequest) {
		var request = pRequest as DataTransferObject.BuyGoodsRequestDTO;

		BuyGoodsProcessor processor = null;
		switch (request.GoodsType) {
			case DataTransferObject.GoodsType.BATTLEFIELD:
				ObsoletePromptUtility.PrintPrompt(request.GoodsType);
				processor = new BuyBattlefieldGoodsProcessor();
				break;
			case DataTransferObject.GoodsType.CHARACTER:
				processor = new BuyCharacterProcessor();
				break;
			case DataTransferObject.GoodsType.WEAPON:
				processor = new BuyWeaponProcessor();
				break;
			case DataTransferObject.GoodsType.EQUIP:
				processor = new BuyEquipProcessor();
				break;
			// Any other goods type throws before the player data is loaded, so this method sends
			// no response.
			default:
				throw new NotImplementedException();
		}

		PlayerDataHelper.GetPlayerData((PlayerData playerData) => {
			// The extra status is created before the check, so CanBuy and AfterPay see the same
			// object.
			var extraStatus = processor.CreateExtraStatusIfNeeded(request, playerData);
			var buyFailReason = processor.CanBuy(request, playerData, extraStatus);
			if (buyFailReason == DataTransferObject.BuyFailReasonType.NONE) {
				// The payment is written before AfterPay runs, and the response is sent only from
				// AfterPay's callback.
				PayCurrency(request, ref playerData, processor, () => {
					processor.AfterPay(request, ref playerData, extraStatus, (performanceObject) => {
						OnComplete(buyFailReason, playerData, processor, performanceObject);
					});
				});
			} else {
				OnComplete(buyFailReason, playerData, processor, null);
			}
		});
	}

	/// <summary>
	/// Deducts the cost that the processor reports for this request from the player's information,
	/// then writes the whole player record under the "player" key and hands the callback to that
	/// write.
	/// </summary>
	private void PayCurrency(DataTransferObject.BuyGoodsRequestDTO pRequest, ref PlayerData rPlayerData, BuyGoodsProcessor pProcessor, Action pDoneCallback) {
		var costInformation = pProcessor.GetCostInformation(pRequest);
		rPlayerData.Information.Pay(costInformation.CurrencyCode, costInformation.Amount);
		EvtaRio.Library.Singleton<DatabaseSimulator>.Instance.SetData("player", rPlayerData, pDoneCallback);
	}

	private void OnComplete(DataTransferObject.BuyFailReasonType pFailReason, PlayerData pPlayerData, BuyGoodsProcessor pProcessor, object pPerformanceObject) {
		DataTransferObject.PlayerInformation playerInformation = PlayerInformationHelper.ConvertData(pPlayerData.Information);
		DataTransferObject.BuyGoodsResponseDTO response = new DataTransferObject.BuyGoodsResponseDTO(pFailReason, pPerformanceObject, playerInformation, pProcessor.IsImmediateUsed());
		SendResponse(response);
	}
}
