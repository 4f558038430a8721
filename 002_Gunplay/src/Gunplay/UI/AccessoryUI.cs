/*
 * Armory accessory screen for one weapon or equip of a team member. It shows the goods' accessory
 * slots (those past the goods' Slot count locked) with the accessories equipped in them, and the
 * manufactured accessory waiting to be placed. The produce button asks the owner to manufacture a
 * new accessory; tapping a slot icon asks it to move the manufactured accessory into that slot.
 * Both redraw the screen once the owner reports success.
 */
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Feature;
using System;
using UnityEngine;

using WearingData = Gunplay.DataTransferObject.WearingData;
using AccessoryProductionData = Gunplay.DataTransferObject.AccessoryProductionData;

namespace Gunplay.UI
{
    /// <summary>
    /// SetUI stores the request parameters and draws the screen. A redraw looks up the goods in the
    /// weapon or equip table, chosen by tab, and reads the member's wearing data for that goods. It
    /// then fills every slot icon and the manufactured icon from that data. The produce button and
    /// slot taps do not change data here. They pass the stored parameters, plus the redraw as a
    /// completion, to callbacks set by the owner, which performs the request.
    /// </summary>
    public class AccessoryUI : BaseUI
    {
        public const string PREFAB_NAME = "Main/AccessoryUI";

        [SerializeField]
        private AccessoryIconUI ManufacturedIcon;
        [SerializeField]
        private AccessoryIconUI[] SlotIcons;

        public Action<EquipRequestParams, Action> OnProduceButtonCallback;
        public Action<EquipRequestParams, int, Action> OnReplaceButtonCallback;

        private EquipRequestParams requestParams;

        public void SetUI(EquipUI.TabType pTabType, int pGoodsID, string pTeamMemberDataID)
        {
            // Every later redraw and callback reads requestParams, so SetUI has to run before the
            // buttons or slot icons are used.
            requestParams = new EquipRequestParams(pTabType, pGoodsID, pTeamMemberDataID);
            UpdateAccessoryInfo();
        }

        private void UpdateAccessoryInfo()
        {
            GoodsData goodsData = GetGoodsData();
            WearingData wearingData = MainData.Instance.GetWearingData(requestParams.WearingType, requestParams.TeamMemberDataID, requestParams.GoodsID);

            // Each redraw rewires every icon. Slot i shows EquippedAccessories[i], or stays empty
            // when the list is shorter. For example, with 2 accessories equipped and 4 icons,
            // icons 2 and 3 are empty.
            for (int i = 0; i < SlotIcons.Length; i++)
            {
                AccessoryProductionData accessory = null;
                if (wearingData != null && i < wearingData.EquippedAccessories.Count)
                {
                    accessory = wearingData.EquippedAccessories[i];
                }
                SlotIcons[i].SetIndex(i);
                SlotIcons[i].OnIconCallback = OnSlotIcon;
                // With goodsData.Slot = 3, icons 0 to 2 are open and icons 3 and above are locked.
                SlotIcons[i].SetLockState(i >= goodsData.Slot);
                SetAccessoryIcon(SlotIcons[i], accessory, goodsData);
            }

            // When there is no wearing data, every icon is drawn empty, the manufactured one
            // included.
            SetAccessoryIcon(ManufacturedIcon, wearingData != null ? wearingData.ManufacturedAccessory : null, goodsData);
        }

        private GoodsData GetGoodsData()
        {
            int goodsID = requestParams.GoodsID.ToInt();
            if (requestParams.TabType == EquipUI.TabType.Weapon)
            {
                return WeaponDataManager.Instance.Find(goodsID);
            }
            return EquipDataManager.Instance.Find(goodsID);
        }

        private void SetAccessoryIcon(AccessoryIconUI pIcon, AccessoryProductionData pAccessory, GoodsData pGoodsData)
        {
            // An empty icon gets a null ID. OnSlotIcon reads ManufacturedIcon.ID to tell whether
            // an accessory is waiting to be placed.
            pIcon.SetEmptyState(pAccessory == null);
            pIcon.IconImage.enabled = pAccessory != null;
            if (pAccessory == null)
            {
                pIcon.SetID(null);
                pIcon.SetAttributeText(string.Empty);
                return;
            }

            pIcon.SetID(pAccessory.Id);
            UIService.LoadAccessoryIcon(pIcon.IconImage, AccessoryDataManager.Instance.Find(pAccessory.Id).Icon);
            pIcon.SetAttributeText(EquipService.GetAttributeChangeTextForAccessoryIconUI(pGoodsData, pAccessory.Properties));
        }

        public void OnProduceButton()
        {
            AudioController.Instance.PlaySound(SoundType.armory_accessories_01.ToString());
            if (OnProduceButtonCallback != null)
            {
                // Passing UpdateAccessoryInfo as the completion lets the owner trigger a redraw
                // from fresh wearing data once the request succeeds.
                OnProduceButtonCallback(requestParams, UpdateAccessoryInfo);
            }
        }

        private void OnSlotIcon(int pSlotIndex, string pAccessoryID)
        {
            // If nothing is waiting to be placed, or the tapped slot is locked, the tap is
            // ignored: no sound plays and no request is sent.
            if (ManufacturedIcon.ID == null || pSlotIndex >= GetGoodsData().Slot)
            {
                return;
            }

            AudioController.Instance.PlaySound(SoundType.armory_replace_01.ToString());
            if (OnReplaceButtonCallback != null)
            {
                OnReplaceButtonCallback(requestParams, pSlotIndex, UpdateAccessoryInfo);
            }
        }

        public void OnCloseButton()
        {
            AudioController.Instance.PlayDefaultCancel();
            UIManager.HideUI(this);
        }
    }
}
