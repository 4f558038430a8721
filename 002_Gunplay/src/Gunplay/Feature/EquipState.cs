/*
 * Drives the equipment screen as one state of the process manager. On entry it opens the equip
 * panel for a team member and wires its buttons to handlers that send buy, equip, upgrade,
 * accessory produce and accessory replace requests over HTTP. Each request handler shows the
 * loading overlay, sends the request and hides the overlay in the response callback. On success it
 * merges the server result into MainData and runs the panel's success callback; on failure it
 * logs, and for buy, upgrade and produce it also shows an error message. The upgrade and accessory
 * panels are opened on demand, and their callbacks are cleared on exit, as is
 * tempTeamMemberDataID.
 */
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using Gunplay.DataTransferObject;
using Gunplay.UI;
using System;
using UnityEngine;

namespace Gunplay.Feature
{
	public class EquipState : FeatureBaseState
	{
		EquipUI equipUI;
		EquipUpgradeUI equipUpgradeUI;
		AccessoryUI accessoryUI;

		/// <summary>
		/// Team member to show on entry. Null shows the first formation member and makes Back
		/// return to the main state; non-null makes Back return to the team state. OnExit clears
		/// it, so a value applies to one visit only.
		/// </summary>
		public string tempTeamMemberDataID;

		public EquipState(ProcessManager pProcessManager) : base(pProcessManager) {}

		public override void OnEnter()
		{
			equipUI = UIManager.GetUI("Main/EquipUI", UIManager.CanvasTarget.MAIN) as EquipUI;

			// Each += here is matched by a -= in OnExit. If GetUI hands back the same panel object
			// next time, the handlers are then not registered twice.
			equipUI.OnBackButtonCallback += OnBackButton;

			equipUI.OnBuyButtonCallback += OnBuyButton;
			equipUI.OnEquipButtonCallback += OnEquipButton;

			equipUI.OnAccessoryButtonCallback += OnAccessoryButton;
			equipUI.OnUpgradeButtonCallback += OnUpgradeButton;

			UIManager.ShowUI("Main/EquipUI");

			equipUI.FirstEnterSoundType = false;

			// With no member requested, Formation[0], the first member of the formation, is shown.
			if (tempTeamMemberDataID == null)
			{
				equipUI.SetUI(MainData.Instance.Formation[0], true);
			}
			else
			{
				equipUI.SetUI(tempTeamMemberDataID, true);
			}

		}
		public override void OnExit()
		{
			// The base call unloads unused assets before the panels are hidden and unhooked.
			base.OnExit();

			if (equipUI != null)
			{
				UIManager.HideUI("Main/EquipUI");

				equipUI.OnBackButtonCallback -= OnBackButton;

				equipUI.OnBuyButtonCallback -= OnBuyButton;
				equipUI.OnEquipButtonCallback -= OnEquipButton;

				equipUI.OnAccessoryButtonCallback -= OnAccessoryButton;
				equipUI.OnUpgradeButtonCallback -= OnUpgradeButton;
			}
			// These panels are only assigned once their button has been pressed, so they may still
			// be null here.
			if (equipUpgradeUI != null)
			{
				UIManager.HideUI("Main/EquipUpgradeUI");
				// The handler was assigned with = in OnUpgradeButton rather than added, so setting
				// null drops it completely.
				equipUpgradeUI.OnUpgradeButtonCallback = null;
			}
			if (accessoryUI != null)
			{
				UIManager.HideUI("Main/AccessoryUI");
				accessoryUI.OnProduceButtonCallback = null;
				accessoryUI.OnReplaceButtonCallback = null;
			}

			tempTeamMemberDataID = null;
		}

		/// <summary>
		/// pCurTeamMemberDataID is the member currently shown in the panel. It is written into the
		/// team state's field before ChangeState, so it is already in place when that state is
		/// entered.
		/// </summary>
		void OnBackButton(string pCurTeamMemberDataID)
		{
			if (tempTeamMemberDataID == null)
			{
				AudioController.Instance.PlayDefaultCancel();
				processManager.ChangeState(ProcessManager.State.MAIN);
			}
			else
			{
				TeamState teamState = processManager.GetState(ProcessManager.State.TEAM) as TeamState;
				teamState.tempTeamMemberDataID = pCurTeamMemberDataID;
				processManager.ChangeState(ProcessManager.State.TEAM);
			}
		}
		/// <summary>
		/// Buys one item for the member. On success it plays the unlock sound, merges the returned
		/// player information and calls pOnSuccessCallback; on failure it shows the message for the
		/// fail reason.
		/// </summary>
		void OnBuyButton(EquipRequestParams paramsStruct, Action pOnSuccessCallback)
		{
			UIService.ShowLoadingUI();

			BuyGoodsRequestDTO buyGoodsRequestDTO = new BuyGoodsRequestDTO(MainData.Instance.UserData, paramsStruct.GoodsType, paramsStruct.GoodsID, paramsStruct.TeamMemberDataID);

			HTTPHandler.Instance.SendThenReceive<BuyGoodsResponseDTO>(buyGoodsRequestDTO, (BuyGoodsResponseDTO pBuyGoodsResponse) =>
			{
				// The overlay is hidden before the outcome is checked, so it closes on both
				// success and failure.
				UIService.HideLoadingUI();

				string debugMsg = pBuyGoodsResponse.ToDebugMessage();

				if (pBuyGoodsResponse.FailReason == BuyFailReasonType.NONE)
				{
					AudioController.Instance.PlaySound(SoundType.armory_unlock_01.ToString());

					Debug.Log(debugMsg);

					// MainData is updated before pOnSuccessCallback runs, so the panel sees the
					// new data when it refreshes.
					MainData.Instance.UpdatePlayerInformation(pBuyGoodsResponse.Information);

					if (pOnSuccessCallback != null)
					{
						pOnSuccessCallback();
					}
				}
				else
				{
					Debug.LogError(debugMsg);

					ErrorCodeService.ShowErrorMessage(pBuyGoodsResponse.FailReason);
				}
			});
		}
		void OnEquipButton(EquipRequestParams paramsStruct, Action pOnSuccessCallback)
		{
			// The local wearing entry for this member, wearing type and goods ID is looked up
			// first and sent in the request. If none exists, the method logs and returns before
			// the loading overlay is shown, so no overlay is left open.
			WearingData wearingData = MainData.Instance.GetWearingData(paramsStruct.WearingType, paramsStruct.TeamMemberDataID, paramsStruct.GoodsID);
			if (wearingData == null)
			{
				Debug.LogError(paramsStruct.TeamMemberDataID + " didn't has wearingType: " + paramsStruct.WearingType + ", goodsID: " + paramsStruct.GoodsID);
				return;
			}
			UIService.ShowLoadingUI();

			EquipRequestDTO equipRequestDTO = new EquipRequestDTO(MainData.Instance.UserData, paramsStruct.WearingType, paramsStruct.TeamMemberDataID, wearingData);

			HTTPHandler.Instance.SendThenReceive<EquipResponseDTO>(equipRequestDTO, (EquipResponseDTO pEquipResponse) =>
			{
				UIService.HideLoadingUI();

				string debugMsg = pEquipResponse.ToDebugMessage();

				if (pEquipResponse.FailReason == EquipFailReasonType.NONE)
				{
					Debug.Log(debugMsg);

					MainData.Instance.UpdatePlayerInformation(pEquipResponse.Information);

					if (pOnSuccessCallback != null)
					{
						pOnSuccessCallback();
					}
				}
				else
				{
					Debug.LogError(debugMsg);
				}
			});
		}
		/// <summary>
		/// This only opens the upgrade panel, seeded with the item's current level from the local
		/// wearing entry. The request itself is sent by OnSendUpgradeRequest when the panel's own
		/// upgrade button fires.
		/// </summary>
		void OnUpgradeButton(EquipRequestParams paramsStruct)
		{
			WearingData wearingData = MainData.Instance.GetWearingData(paramsStruct.WearingType, paramsStruct.TeamMemberDataID, paramsStruct.GoodsID);

			equipUpgradeUI = UIManager.GetUI("Main/EquipUpgradeUI", UIManager.CanvasTarget.MAIN) as EquipUpgradeUI;
			equipUpgradeUI.OnUpgradeButtonCallback = OnSendUpgradeRequest;
			equipUpgradeUI.SetUI(paramsStruct.TabType, paramsStruct.GoodsID.ToInt(), wearingData.Level, paramsStruct.TeamMemberDataID);
			UIManager.ShowUI("Main/EquipUpgradeUI");
		}
		/// <summary>
		/// On success, besides updating MainData and calling the panel's callback, this refreshes
		/// the equip panel's current goods info. On failure, the message shown depends on which
		/// resource the response reports as short.
		/// </summary>
		void OnSendUpgradeRequest(EquipRequestParams paramsStruct, Action pOnSuccessCallback)
		{
			UIService.ShowLoadingUI();

			EquipUpgradeRequestDTO equipUpgradeRequest = new EquipUpgradeRequestDTO(MainData.Instance.UserData, paramsStruct.WearingType, paramsStruct.TeamMemberDataID, paramsStruct.GoodsID);

			HTTPHandler.Instance.SendThenReceive<EquipUpgradeResponseDTO>(equipUpgradeRequest, (EquipUpgradeResponseDTO pEquipUpgradeResponse) =>
			{
				UIService.HideLoadingUI();

				string debugMsg = pEquipUpgradeResponse.ToDebugMessage();

				if (pEquipUpgradeResponse.FailReason == EquipUpgradeFailReasonType.NONE)
				{
					Debug.Log(debugMsg);

					MainData.Instance.UpdatePlayerInformation(pEquipUpgradeResponse.Information);

					if (pOnSuccessCallback != null)
					{
						pOnSuccessCallback();
					}
					if (equipUI != null)
					{
						equipUI.UpdateCurGoodsInfo();
					}
				}
				else
				{
					Debug.LogError(debugMsg);
					// Example: Coin or Diamond reported as insufficient shows the buy-side
					// not-enough-currency message, and MATERIAL shows the upgrade-specific
					// materials message. Any other type falls back to the response's own fail
					// reason.
					switch (pEquipUpgradeResponse.GetInsufficientResourceType())
					{
						case ResourceType.MATERIAL:
							ErrorCodeService.ShowErrorMessage(EquipUpgradeFailReasonType.NOT_ENOUGH_MATERIALS);
							break;
						case ResourceType.Coin:
						case ResourceType.Diamond:
							ErrorCodeService.ShowErrorMessage(BuyFailReasonType.NOT_ENOUGH_CURRENCY);
							break;
						default:
							ErrorCodeService.ShowErrorMessage(pEquipUpgradeResponse.FailReason);
							break;
					}
				}
			});
		}
		/// <summary>
		/// Opens the accessory panel for the selected goods and routes produce and replace to the
		/// two request methods below. The = assignment replaces any handler left from an earlier
		/// press.
		/// </summary>
		void OnAccessoryButton(EquipRequestParams paramsStruct)
		{
			accessoryUI = UIManager.GetUI("Main/AccessoryUI", UIManager.CanvasTarget.MAIN) as AccessoryUI;
			accessoryUI.OnProduceButtonCallback = OnSendProduceRequest;
			accessoryUI.OnReplaceButtonCallback = OnSendReplaceRequest;
			accessoryUI.SetUI(paramsStruct.TabType, paramsStruct.GoodsID.ToInt(), paramsStruct.TeamMemberDataID);
			UIManager.ShowUI("Main/AccessoryUI");
		}
		/// <summary>
		/// A successful produce response carries materials and the new accessory rather than full
		/// player information. So this replaces the material dictionary and attaches the accessory
		/// to the matching local wearing entry.
		/// </summary>
		void OnSendProduceRequest(EquipRequestParams paramsStruct, Action pOnSuccessCallback)
		{
			UIService.ShowLoadingUI();

			ManufactureAccessoryRequestDTO manufactureAccessoryRequestDTO = new ManufactureAccessoryRequestDTO(MainData.Instance.UserData, paramsStruct.WearingType, paramsStruct.TeamMemberDataID, paramsStruct.GoodsID);

			HTTPHandler.Instance.SendThenReceive<ManufactureAccessoryResponseDTO>(manufactureAccessoryRequestDTO, (ManufactureAccessoryResponseDTO pManufactureAccessoryResponse) =>
			{
				UIService.HideLoadingUI();

				string debugMsg = pManufactureAccessoryResponse.ToDebugMessage();

				if (pManufactureAccessoryResponse.FailReason == ManufactureFailReasonType.NONE)
				{
					Debug.Log(debugMsg);

					MainData.Instance.SetMaterialDict(pManufactureAccessoryResponse.Materials);

					WearingData wearingData = MainData.Instance.GetWearingData(paramsStruct.WearingType, paramsStruct.TeamMemberDataID, paramsStruct.GoodsID);
					wearingData.SetManufacturedAccessory(pManufactureAccessoryResponse.ManufacturedAccessory);

					if (pOnSuccessCallback != null)
					{
						pOnSuccessCallback();
					}
					if (equipUI != null)
					{
						equipUI.UpdateCurGoodsInfo();
					}
				}
				else
				{
					Debug.LogError(debugMsg);

					ErrorCodeService.ShowErrorMessage(pManufactureAccessoryResponse.FailReason);
				}
			});
		}
		/// <summary>
		/// pSlotIndex picks which accessory slot to replace. On success, the team member record
		/// from the response overwrites the local client copy of that member before the callbacks
		/// run.
		/// </summary>
		void OnSendReplaceRequest(EquipRequestParams paramsStruct, int pSlotIndex, Action pOnSuccessCallback)
		{
			UIService.ShowLoadingUI();

			ReplaceAccessoryRequestDTO replaceAccessoryRequestDTO = new ReplaceAccessoryRequestDTO(MainData.Instance.UserData, paramsStruct.WearingType, paramsStruct.TeamMemberDataID, paramsStruct.GoodsID, pSlotIndex);

			HTTPHandler.Instance.SendThenReceive<ReplaceAccessoryResponseDTO>(replaceAccessoryRequestDTO, (ReplaceAccessoryResponseDTO pReplaceAccessoryResponse) =>
			{
				UIService.HideLoadingUI();

				string debugMsg = pReplaceAccessoryResponse.ToDebugMessage();

				if (pReplaceAccessoryResponse.FailReason == ReplaceAccessoryFailReasonType.NONE)
				{
					Debug.Log(debugMsg);

					ClientTeamMemberData clientTeamMemberData = MainData.Instance.GetClientTeamMemberData(paramsStruct.TeamMemberDataID);
					clientTeamMemberData.SetTeamMemberData(pReplaceAccessoryResponse.TeamMember);

					if (pOnSuccessCallback != null)
					{
						pOnSuccessCallback();
					}
					if (equipUI != null)
					{
						equipUI.UpdateCurGoodsInfo();
					}
				}
				else
				{
					Debug.LogError(debugMsg);
				}
			});
		}
	}
}
