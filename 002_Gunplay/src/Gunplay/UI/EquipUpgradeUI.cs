/*
 * Shows the upgrade panel for one weapon or equipment item at a given level. SetUI stores the tab,
 * item ID, level and team member, then UpdateGoodsInfo rebuilds the view. It sums static stats
 * with upgrades accumulated to the current level, appends the next level's change, fills accessory
 * slots, and lists the next level's materials and coin price. OnUpgradeButton checks coin and
 * materials and asks for confirmation before handing the request to OnUpgradeButtonCallback. That
 * callback's completion action raises goodsLevel and redraws the panel, after the upgrade particle
 * effect if one is set.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WeaponData = Gunplay.Data.WeaponData;
using EquipData = Gunplay.Data.EquipData;

namespace Gunplay.UI
{
    public class EquipUpgradeUI : BaseUI, IJoystickController
    {
        public const string PREFAB_NAME = "Main/EquipUpgradeUI";

        /// <summary>
        /// Fixed height of the left info panel without the attribute grid; UpdateLeftInfoHeight
        /// adds the grid height to it.
        /// </summary>
        private const float BASE_LEFT_INFO_HEIGHT = 162f;
        /// <summary>
        /// Attribute row counts used to size the grid; they should match the rows UpdateGoodsInfo
        /// leaves active for each tab.
        /// </summary>
        private const int WEAPON_ATTRIBUTE_AMOUNT = 8;
        private const int EQUIP_ATTRIBUTE_AMOUNT = 3;

        /// <summary>
        /// Keys passed to LocalizationManager to fetch format strings and labels.
        /// </summary>
        private const int PERCENT_TEXT_FORMAT = 90715;
        private const int LV_TEXT_FORMAT = 90716;
        private const int MATERIAL_AMOUNT_TEXT_FORMAT = 90717;
        private const int LV_MAX_TEXT = 90719;
        private const int UPGRADE_CONFIRM_TEXT = 90726;

        /// <summary>
        /// Wraps the owned material amount in a rich-text color tag when it is below the required
        /// amount.
        /// </summary>
        private const string RED_COLOR_RICH_TEXT_FORMAT = "<color=#EF2D35>{0}</color>";

        [SerializeField]
        private RisingText NameText;
        [SerializeField]
        private RisingText MaxHPText;

        [SerializeField]
        private RisingText AtkText;
        [SerializeField]
        private RisingText AtkRangeText;
        [SerializeField]
        private RisingText RateOfFireText;
        [SerializeField]
        private RisingText HitText;

        [SerializeField]
        private RisingText DodgeText;

        [SerializeField]
        private RisingText RunSpdText;

        [SerializeField]
        private RisingText MaxAmmoText;
        [SerializeField]
        private RisingText ReloadTimeText;

        [SerializeField]
        private GridLayoutGroup AttributeGridLayoutGroup;
        [SerializeField]
        private RectTransform AttributeTrans;
        [SerializeField]
        private RectTransform LeftInfoTrans;
        [SerializeField]
        private ScrollRect LeftInfoScrollRect;

        [SerializeField]
        private RisingText NextLvText;
        [SerializeField]
        private RisingText CurLvText;

        [SerializeField]
        private Image CurrencyImage;
        [SerializeField]
        private RisingText PriceText;

        [SerializeField]
        private GameObject UpgradeParticleSystemPrefab;

        [SerializeField]
        private GameObject[] SlotButtonArray;
        [SerializeField]
        private Image[] AccessoryImageArray;
        [SerializeField]
        private GameObject[] EmptyGobjArray;

        [SerializeField]
        private RectTransform[] MaterialParentArray;

        [SerializeField]
        private GameObject[] MaxLevelHideGobjs;

        /// <summary>
        /// Set by the owner to perform the upgrade; it receives the request parameters and an
        /// action to run once the upgrade succeeds.
        /// </summary>
        public Action<EquipRequestParams, Action> OnUpgradeButtonCallback;

        private string teamMemberDataID;

        private EquipUI.TabType tabType;
        private int goodsID;
        private int goodsLevel;
        private GameObject bottomTextIconUIPrefab;
        /// <summary>
        /// One entry per MaterialParentArray slot, created once in Init and reused on every redraw.
        /// </summary>
        private List<BottomTextIconUI> bottomTextIconUIList;

        /// <summary>
        /// curUpgradeData holds upgrades accumulated up to goodsLevel; nextUpgradeData holds only
        /// the step to goodsLevel + 1.
        /// </summary>
        private UpgradableGoodsData curUpgradeData;
        private UpgradableGoodsData nextUpgradeData;
        /// <summary>
        /// hasNextLevel is false when no data exists for goodsLevel + 1. isNextLevelMax is true
        /// when no data exists for goodsLevel + 2.
        /// </summary>
        private bool hasNextLevel;
        private bool isNextLevelMax;

        /// <summary>
        /// Particle effect spawned by the last successful upgrade; it is destroyed before a new one
        /// spawns and when the panel closes.
        /// </summary>
        private GameObject UpdateParticleSystemRoot;
        /// <summary>
        /// IDs of equipped accessories in slot order, so a slot index from OnAccessoryIcon maps
        /// straight to an entry.
        /// </summary>
        private List<string> accessoryIDList;

        /// <summary>
        /// The prefab null check makes the material icons get built only on the first call, so
        /// later SetUI calls reuse them and leave their click handlers in place.
        /// </summary>
        private void Init()
        {
            if (bottomTextIconUIPrefab == null)
            {
                bottomTextIconUIPrefab = UIService.LoadUI(UIService.UIType.BottomTextIconUI);
                bottomTextIconUIList = new List<BottomTextIconUI>(MaterialParentArray.Length);

                for (int i = 0; i < MaterialParentArray.Length; i++)
                {
                    GameObject go = GameObject.Instantiate(bottomTextIconUIPrefab) as GameObject;
                    go.transform.SetParent(MaterialParentArray[i], false);

                    BottomTextIconUI comp = go.GetComponent<BottomTextIconUI>();
                    comp.OnIconCallback = OnMaterialIcon;
                    bottomTextIconUIList.Add(comp);
                }
            }

            if (accessoryIDList == null)
            {
                accessoryIDList = new List<string>();
            }
        }

        /// <summary>
        /// Entry point for showing an item. Init must run before UpdateGoodsInfo, because
        /// UpdateGoodsInfo writes into accessoryIDList and bottomTextIconUIList.
        /// </summary>
        public void SetUI(EquipUI.TabType pTabType, int pGoodsID, int pGoodsLevel, string pTeamMemberDataID)
        {
            Init();

            tabType = pTabType;
            goodsID = pGoodsID;
            goodsLevel = pGoodsLevel;
            teamMemberDataID = pTeamMemberDataID;

            UpdateGoodsInfo();

            // A normalized position of 1 scrolls the left info panel back to the top for the newly
            // shown item.
            LeftInfoScrollRect.verticalNormalizedPosition = 1f;
        }

        /// <summary>
        /// Each stat text's parent row is switched on or off so that only the rows for this tab's
        /// item type are visible. The tab-specific method then fills the texts, and
        /// UpdateUpgradeInfo runs last because it reads the level data those methods load.
        /// </summary>
        private void UpdateGoodsInfo()
        {
            if (tabType == EquipUI.TabType.Weapon)
            {
                WeaponData data = WeaponDataManager.Instance.Find(goodsID);

                AtkText.transform.parent.gameObject.SetActive(true);
                AtkRangeText.transform.parent.gameObject.SetActive(true);
                RateOfFireText.transform.parent.gameObject.SetActive(true);
                HitText.transform.parent.gameObject.SetActive(true);

                DodgeText.transform.parent.gameObject.SetActive(false);

                MaxAmmoText.transform.parent.gameObject.SetActive(true);
                ReloadTimeText.transform.parent.gameObject.SetActive(true);

                UpdateWeaponInfo(data);
            }
            else if (tabType == EquipUI.TabType.Equip)
            {
                EquipData data = EquipDataManager.Instance.Find(goodsID);

                AtkText.transform.parent.gameObject.SetActive(false);
                AtkRangeText.transform.parent.gameObject.SetActive(false);
                RateOfFireText.transform.parent.gameObject.SetActive(false);
                HitText.transform.parent.gameObject.SetActive(false);

                DodgeText.transform.parent.gameObject.SetActive(true);

                MaxAmmoText.transform.parent.gameObject.SetActive(false);
                ReloadTimeText.transform.parent.gameObject.SetActive(false);

                UpdateEquipInfo(data);
            }

            UpdateUpgradeInfo();
        }

        private void UpdateWeaponInfo(WeaponData pStaticWeaponData)
        {
            // Shown stats are the static base plus every upgrade up to the current level.
            curUpgradeData = WeaponUpgradeDataManager.Instance.GetAccumulatedUpgradeData(goodsID, goodsLevel);
            hasNextLevel = true;
            isNextLevelMax = false;

            nextUpgradeData = WeaponUpgradeDataManager.Instance.GetUpgradeData(goodsID, goodsLevel + 1);
            // At the last level there is no next step, so an empty instance stands in and the
            // attribute lines below can still read its fields.
            if (nextUpgradeData == null)
            {
                nextUpgradeData = new WeaponUpgradeData();
                hasNextLevel = false;
            }

            // Looks two levels ahead to tell whether the next level is the last one. For example,
            // with data up to level 5 and the item at level 4, level 5 exists but level 6 does
            // not, so the next label reads as max.
            UpgradableGoodsData overMaxNextData = WeaponUpgradeDataManager.Instance.GetUpgradeData(goodsID, goodsLevel + 2);
            if (overMaxNextData == null)
            {
                isNextLevelMax = true;
            }

            WeaponUpgradeData weaponCurData = curUpgradeData as WeaponUpgradeData;
            WeaponUpgradeData weaponNextData = nextUpgradeData as WeaponUpgradeData;

            NameText.text = LocalizationManager.Instance.GetLocalizedString(pStaticWeaponData.Name);

            UpdateSlotAmount(pStaticWeaponData.Slot);

            // Update Attribute
            MaxHPText.text = (pStaticWeaponData.MaxHP + weaponCurData.MaxHP).ToString();
            // Each stat line is the current total followed by EquipService's text for the next
            // level's change.
            MaxHPText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.MaxHP, CharAttribute.HP);

            AtkText.text = (pStaticWeaponData.Atk + weaponCurData.Atk).ToString();
            AtkText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.Atk, CharAttribute.HP);

            AtkRangeText.text = (pStaticWeaponData.AtkRange + weaponCurData.AtkRange).ToString();
            AtkRangeText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.AtkRange, CharAttribute.HP);

            RateOfFireText.text = (pStaticWeaponData.RateOfFire + weaponCurData.RateOfFire).ToString();
            RateOfFireText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.RateOfFire, CharAttribute.HP);

            // Hit is stored as a fraction and shown as a whole percent, so a total of 0.8 becomes
            // 80 in the localized percent format.
            HitText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(PERCENT_TEXT_FORMAT), Mathf.RoundToInt((pStaticWeaponData.Hit + weaponCurData.Hit).AsFloat() * 100f));
            HitText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.Hit, CharAttribute.Hit);

            RunSpdText.text = (pStaticWeaponData.RunSpd + weaponCurData.RunSpd).ToString();
            RunSpdText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.RunSpd, CharAttribute.HP);

            MaxAmmoText.text = (pStaticWeaponData.MaxAmmo + weaponCurData.MaxAmmo).ToString();
            MaxAmmoText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.MaxAmmo, CharAttribute.HP);

            ReloadTimeText.text = (pStaticWeaponData.ReloadTime + weaponCurData.ReloadTime).ToString();
            ReloadTimeText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(weaponNextData.ReloadTime, CharAttribute.HP);

            UpdateLeftInfoHeight();
        }

        private void UpdateEquipInfo(EquipData pStaticEquipData)
        {
            // Mirrors UpdateWeaponInfo, using the equipment tables and the three equipment stats.
            curUpgradeData = EquipUpgradeDataManager.Instance.GetAccumulatedUpgradeData(goodsID, goodsLevel);
            hasNextLevel = true;
            isNextLevelMax = false;

            nextUpgradeData = EquipUpgradeDataManager.Instance.GetUpgradeData(goodsID, goodsLevel + 1);
            if (nextUpgradeData == null)
            {
                nextUpgradeData = new EquipUpgradeData();
                hasNextLevel = false;
            }

            UpgradableGoodsData overMaxNextData = EquipUpgradeDataManager.Instance.GetUpgradeData(goodsID, goodsLevel + 2);
            if (overMaxNextData == null)
            {
                isNextLevelMax = true;
            }

            EquipUpgradeData equipCurData = curUpgradeData as EquipUpgradeData;
            EquipUpgradeData equipNextData = nextUpgradeData as EquipUpgradeData;

            NameText.text = LocalizationManager.Instance.GetLocalizedString(pStaticEquipData.Name);

            UpdateSlotAmount(pStaticEquipData.Slot);

            // Update Attribute
            MaxHPText.text = (pStaticEquipData.MaxHP + equipCurData.MaxHP).ToString();
            MaxHPText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(equipNextData.MaxHP, CharAttribute.HP);

            // Dodge is shown as a rounded percent of its fractional total, the same way as Hit for
            // weapons.
            DodgeText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(PERCENT_TEXT_FORMAT), Mathf.RoundToInt((pStaticEquipData.Dodge + equipCurData.Dodge).AsFloat() * 100f));
            DodgeText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(equipNextData.Dodge, CharAttribute.Dodge);

            RunSpdText.text = (pStaticEquipData.RunSpd + equipCurData.RunSpd).ToString();
            RunSpdText.text += EquipService.GetAttributeValueChangeTextForEquipUpgradeUI(equipNextData.RunSpd, CharAttribute.HP);

            UpdateLeftInfoHeight();
        }

        /// <summary>
        /// Shows one slot button for each slot the item has and hides the rest. A slot shows an
        /// accessory icon if the wearing data has an accessory at that index; otherwise it shows
        /// the empty marker.
        /// </summary>
        private void UpdateSlotAmount(int pSlotAmount)
        {
            CharacterWearing wearType = CharacterWearing.WEAPON;
            switch (tabType)
            {
                case EquipUI.TabType.Weapon:
                    wearType = CharacterWearing.WEAPON;
                    break;
                case EquipUI.TabType.Equip:
                    wearType = CharacterWearing.EQUIP;
                    break;
            }

            // Cleared first so the list holds only the accessories of the item now shown.
            accessoryIDList.Clear();

            WearingData wearingData = MainData.Instance.GetWearingData(wearType, teamMemberDataID, goodsID.ToString());

            for (int i = 0; i < SlotButtonArray.Length; i++)
            {
                if (i < pSlotAmount)
                {
                    SlotButtonArray[i].SetActive(true);

                    // Accessories are read in index order, so accessoryIDList[i] always belongs to
                    // slot i. For example, with 3 slots and 2 accessories, slots 0 and 1 show
                    // icons and slot 2 shows the empty marker.
                    if (wearingData != null && i < wearingData.EquippedAccessories.Count)
                    {
                        AccessoryData accessoryData = AccessoryDataManager.Instance.Find(wearingData.EquippedAccessories[i].Id);

                        UIService.LoadAccessoryIcon(AccessoryImageArray[i], accessoryData.Icon);

                        EmptyGobjArray[i].SetActive(false);

                        accessoryIDList.Add(wearingData.EquippedAccessories[i].Id);
                    }
                    else
                    {
                        EmptyGobjArray[i].SetActive(true);
                        AccessoryImageArray[i].enabled = false;
                    }
                }
                else
                {
                    SlotButtonArray[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Sizes the attribute grid to fit its rows and grows the left panel by the same amount.
        /// For example, with padding 10 and 10, cell height 40 and spacing 5, eight weapon rows
        /// give 10 + 320 + 35 + 10 = 375, and the panel becomes 162 + 375 = 537.
        /// </summary>
        private void UpdateLeftInfoHeight()
        {
            int attributeAmount = 0;

            if (tabType == EquipUI.TabType.Weapon)
            {
                attributeAmount = WEAPON_ATTRIBUTE_AMOUNT;
            }
            else if (tabType == EquipUI.TabType.Equip)
            {
                attributeAmount = EQUIP_ATTRIBUTE_AMOUNT;
            }

            float atttributeHeight = AttributeGridLayoutGroup.padding.top + AttributeGridLayoutGroup.cellSize.y * attributeAmount + AttributeGridLayoutGroup.spacing.y * (attributeAmount - 1) + AttributeGridLayoutGroup.padding.bottom;
            AttributeTrans.sizeDelta = new Vector2(AttributeTrans.sizeDelta.x, atttributeHeight);

            LeftInfoTrans.sizeDelta = new Vector2(LeftInfoTrans.sizeDelta.x, BASE_LEFT_INFO_HEIGHT + atttributeHeight);
        }

        /// <summary>
        /// While a next level exists, fills the level labels, the material list and the price. At
        /// max level, only the next label is set, to the max text.
        /// </summary>
        private void UpdateUpgradeInfo()
        {
            if (hasNextLevel)
            {
                if (isNextLevelMax)
                {
                    NextLvText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(LV_TEXT_FORMAT), LocalizationManager.Instance.GetLocalizedString(LV_MAX_TEXT));
                }
                else
                {
                    NextLvText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(LV_TEXT_FORMAT), nextUpgradeData.Level);
                }

                CurLvText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(LV_TEXT_FORMAT), curUpgradeData.Level);

                int index = 0;
                int ownerMaterialAmount = 0;
                int requireMaterialAmount = 0;
                string wordFormat = LocalizationManager.Instance.GetLocalizedString(MATERIAL_AMOUNT_TEXT_FORMAT);
                string bottomText;
                // Materials are placed into icon slots in enumeration order, which assumes the
                // next level needs no more materials than there are MaterialParentArray slots.
                foreach (KeyValuePair<string, int> kvp in nextUpgradeData.Materials)
                {
                    MaterialData materialData = MaterialDataManager.Instance.Find(kvp.Key);
                    BottomTextIconUI bottomText_Icon_UI = bottomTextIconUIList[index];
                    bottomText_Icon_UI.gameObject.SetActive(true);
                    UIService.LoadMaterialIcon(bottomText_Icon_UI.IconImage, materialData.Icon);
                    bottomText_Icon_UI.SetIndex(index);
                    bottomText_Icon_UI.SetID(materialData.ID);

                    ownerMaterialAmount = MainData.Instance.GetMaterialAmount(kvp.Key);
                    requireMaterialAmount = kvp.Value;
                    if (ownerMaterialAmount < requireMaterialAmount)
                    {
                        // The owned amount is colored when it falls short. For example, owning 3
                        // of a required 5 fills the format with the colored 3 and 5.
                        bottomText = string.Format(wordFormat, string.Format(RED_COLOR_RICH_TEXT_FORMAT, ownerMaterialAmount), requireMaterialAmount);
                    }
                    else
                    {
                        bottomText = string.Format(wordFormat, ownerMaterialAmount, requireMaterialAmount);
                    }

                    bottomText_Icon_UI.SetBottomText(bottomText);

                    index++;
                }

                // Hides icon slots left over from an earlier item that needed more materials.
                for (int i = index; i < bottomTextIconUIList.Count; i++)
                {
                    bottomTextIconUIList[i].gameObject.SetActive(false);
                }

                UIService.LoadResourceIcon(CurrencyImage, ResourceType.Coin);
                PriceText.text = nextUpgradeData.Price.ToString();
            }
            else
            {
                NextLvText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(LV_TEXT_FORMAT), LocalizationManager.Instance.GetLocalizedString(LV_MAX_TEXT));
            }

            // At max level these objects are hidden, which also removes the material and price
            // area.
            for (int i = 0; i < MaxLevelHideGobjs.Length; i++)
            {
                MaxLevelHideGobjs[i].SetActive(hasNextLevel);
            }
        }

        private void OnMaterialIcon(int pIndex, string pID)
        {
            MaterialData materialData = MaterialDataManager.Instance.Find(pID);
            UIService.ShowTipsUI(materialData.Name, materialData.Description, null);
        }

        /// <summary>
        /// The particle effect is parented under this panel, so it is destroyed here so it does not
        /// linger while the panel is hidden.
        /// </summary>
        public void OnCloseButton()
        {
            AudioController.Instance.PlayDefaultCancel();

            UIManager.HideUI(this);

            if (UpdateParticleSystemRoot != null)
            {
                Destroy(UpdateParticleSystemRoot);
                UpdateParticleSystemRoot = null;
            }
        }

        /// <summary>
        /// Coin is checked before materials, so a player short on both sees only the currency
        /// error. Nothing is sent until the player confirms the two-button dialog.
        /// </summary>
        public void OnUpgradeButton()
        {
            if (MainData.Instance.GetCurrency(ResourceType.Coin) < nextUpgradeData.Price)
            {
                ErrorCodeService.ShowErrorMessage(BuyFailReasonType.NOT_ENOUGH_CURRENCY);
                return;
            }

            bool checkMaterialResult = MainData.Instance.CheckHasEnoughMaterials(nextUpgradeData.Materials);
            if (!checkMaterialResult)
            {
                ErrorCodeService.ShowErrorMessage(EquipUpgradeFailReasonType.NOT_ENOUGH_MATERIALS);
                return;
            }

            AudioController.Instance.PlayDefaultClick();

            string confirmWordFormat = LocalizationManager.Instance.GetLocalizedString(UPGRADE_CONFIRM_TEXT);

            string goodsName = string.Empty;
            if (tabType == EquipUI.TabType.Weapon)
            {
                WeaponData weaponData = WeaponDataManager.Instance.Find(goodsID);
                goodsName = LocalizationManager.Instance.GetLocalizedString(weaponData.Name);
            }
            else if (tabType == EquipUI.TabType.Equip)
            {
                EquipData equipData = EquipDataManager.Instance.Find(goodsID);
                goodsName = LocalizationManager.Instance.GetLocalizedString(equipData.Name);
            }

            confirmWordFormat = string.Format(confirmWordFormat, goodsName);

            UIService.ShowConfirmUI(
                ConfirmUI.UIType.TwoBtn,
                confirmWordFormat,
                null,
                (pObj) =>
                {
                    CallUpgradeButtonCallback();
                },
                (pObj) =>
                {
                    AudioController.Instance.PlayDefaultCancel();
                });
        }

        /// <summary>
        /// Nothing happens if no handler is set. The completion action passed to the handler is
        /// what raises goodsLevel, so the panel advances only when the handler calls it.
        /// </summary>
        private void CallUpgradeButtonCallback()
        {
            if (OnUpgradeButtonCallback != null)
            {
                EquipRequestParams requestParams = new EquipRequestParams(tabType, goodsID, teamMemberDataID);
                OnUpgradeButtonCallback.Invoke(requestParams, () =>
                {
                    goodsLevel++;

                    // Removes an effect left by an earlier upgrade before spawning a new one.
                    if (UpdateParticleSystemRoot)
                    {
                        GameObject.Destroy(UpdateParticleSystemRoot);
                    }

                    if (UpgradeParticleSystemPrefab != null)
                    {
                        UpdateParticleSystemRoot = GameObject.Instantiate(UpgradeParticleSystemPrefab, transform) as GameObject;
                        UIParticleSystemAnimation uiParticleSystemAnimation = UpdateParticleSystemRoot.GetComponent<UIParticleSystemAnimation>();

                        AudioController.Instance.PlaySound(SoundType.armory_upgrade_01.ToString());

                        // The panel is redrawn only after the effect finishes, so the new stats
                        // appear once the animation completes.
                        uiParticleSystemAnimation.PlayCompleteCallback = () =>
                        {
                            UpdateGoodsInfo();
                        };
                    }
                    else
                    {
                        UpdateGoodsInfo();
                    }
                });
            }
        }

        /// <summary>
        /// Slots without an accessory have no entry in accessoryIDList, so their index fails this
        /// check and no tip is shown.
        /// </summary>
        public void OnAccessoryIcon(int pIndex)
        {
            if (pIndex >= accessoryIDList.Count)
            {
                return;
            }

            AccessoryData accessoryData = AccessoryDataManager.Instance.Find(accessoryIDList[pIndex]);

            UIService.ShowTipsUI(accessoryData.Name, accessoryData.Description, null);
        }
    }
}
