/*
 * Drives the armory screen where one team member browses weapons or equipment, sees their stats
 * and accessory slots, and previews the character and weapon models rendered into a texture. SetUI
 * must run first: it lazily builds the shared pieces, records which team member and which worn
 * weapon and equipment IDs are current, loads the character model, and opens a tab. Opening a tab
 * rebuilds the icon grid from the static data arrays and auto-selects the worn item. Selecting an
 * icon sets curSimpleIconUI, which every later refresh, red-dot check and button handler reads.
 * Buy, equip, accessory and upgrade requests go out through the public callbacks as
 * EquipRequestParams. Buy and equip also pass a completion action, and the icon states are only
 * refreshed when the receiver invokes it.
 */
using DG.Tweening;
using Gunplay.Character;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CynoFen;
using WeaponData = Gunplay.Data.WeaponData;
using EquipData = Gunplay.Data.EquipData;

namespace Gunplay.UI
{
    public class EquipUI : BaseUI, IJoystickController
    {
        /// <summary>
        /// Click-sound toggle shared by OnTabButton and OnSimpleIcon. A tab press plays a click and
        /// clears the flag, so the auto-selection that follows stays silent and sets the flag back
        /// to true; after that, each manual icon press plays its own click.
        /// </summary>
        public bool FirstEnterSoundType = false;

        private enum ButtonAction
        {
            Upgrade,
            Accessory,
            Equip,
        }

        private enum FocusTarget
        {
            RightPanel,
            MidPanel
        }

        /// <summary>
        /// The enum values 0 and 1 double as the int index that OnTabButton receives and casts, so
        /// the tab buttons must pass 0 for Weapon and 1 for Equip.
        /// </summary>
        public enum TabType
        {
            Weapon,
            Equip
        }

        /// <summary>
        /// Height of the mid info panel without the attribute grid; UpdateMidInfoHeight adds the
        /// computed grid height on top of this.
        /// </summary>
        private const float BASE_MID_INFO_HEIGHT = 162.0f;
        /// <summary>
        /// The weapon's model name replaces {0} to form the folder path, and ResourceLoader then
        /// loads a prefab of that same name from that folder.
        /// </summary>
        private const string WEAPON_PREFAB_PATH = "Prefab/Weapon/{0}/";
        /// <summary>
        /// Eight rows for weapons: the six that SetAttributesVisible switches on for the weapon
        /// tab, plus MaxHP and RunSpd, which it never hides.
        /// </summary>
        private const int WEAPON_ATTRIBUTE_AMOUNT = 8;
        /// <summary>
        /// Three rows for equipment: Dodge, which SetAttributesVisible enables on the equip tab,
        /// plus the always-visible MaxHP and RunSpd.
        /// </summary>
        private const int EQUIP_ATTRIBUTE_AMOUNT = 3;
        /// <summary>
        /// Localization key for a format string with one integer placeholder, used for the Hit and
        /// Dodge percentages.
        /// </summary>
        private const int PERCENT_TEXT_FORMAT = 90715;
        /// <summary>
        /// Localization key for the purchase confirmation message; the localized item name is
        /// formatted into its placeholder.
        /// </summary>
        private const int PURCHASE_CONFIRM_TEXT = 90725;
        private const int EQUIP_USING_TEXT = 90727;

        public const string PREFAB_NAME = "Main/EquipUI";

        /// <summary>
        /// Raised by OnBackButton with the current team member ID, after both preview models are
        /// hidden.
        /// </summary>
        public Action<string> OnBackButtonCallback;

        /// <summary>
        /// The Action argument is the completion step; the icon is only unlocked and auto-equipped
        /// when the receiver invokes it.
        /// </summary>
        public Action<EquipRequestParams, Action> OnBuyButtonCallback;

        /// <summary>
        /// The Action argument is the completion step; the IsUsing marker only moves to the new
        /// item when the receiver invokes it.
        /// </summary>
        public Action<EquipRequestParams, Action> OnEquipButtonCallback;

        public Action<EquipRequestParams> OnAccessoryButtonCallback;

        public Action<EquipRequestParams> OnUpgradeButtonCallback;

        [SerializeField]
        private RectTransform TopAreaParent;
        [SerializeField]
        private RectTransform SimpleIconParent;
        [SerializeField]
        private GridLayoutGroup SimpleIconGridLayoutGroup;
        [SerializeField]
        private ScrollRect SimpleIconScrollRect;
        [SerializeField]
        private RectTransform SelectMark;
        [SerializeField]
        private RisingText WeaponTabText;
        [SerializeField]
        private RisingText EquipTabText;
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
        private RectTransform MidInfoTrans;
        [SerializeField]
        private ScrollRect MidInfoScrollRect;
        [SerializeField]
        private GameObject BuyButton;
        [SerializeField]
        private GameObject EquipButton;
        [SerializeField]
        private GameObject AccessoryButton;
        [SerializeField]
        private GameObject UpgradeButton;
        [SerializeField]
        private Image CurrencyImage;
        [SerializeField]
        private RisingText PriceText;
        [SerializeField]
        private Camera ModelCamera;
        [SerializeField]
        private RawImage ModelRawImage;
        [SerializeField]
        private Transform ModelParent;
        [SerializeField]
        private GameObject AccessoryRedDot;
        [SerializeField]
        private GameObject UpgradeRedDot;
        /// <summary>
        /// SlotButtonArray, AccessoryImageArray and EmptyGobjArray are indexed in parallel by slot
        /// number, so the other two must be at least as long as this one.
        /// </summary>
        [SerializeField]
        private GameObject[] SlotButtonArray;
        [SerializeField]
        private Image[] AccessoryImageArray;
        [SerializeField]
        private GameObject[] EmptyGobjArray;

        private TopInfoUI topInfoUI;
        /// <summary>
        /// Copies of every static weapon and equipment record, fetched once by InitDataArrays and
        /// filtered when icons are built.
        /// </summary>
        private WeaponData[] weaponDataArray;
        private EquipData[] equipDataArray;
        /// <summary>
        /// Icons of the open tab only. Each icon's Index equals its position in this list, which
        /// OnSimpleIcon and UpdateCurGoodsInfo depend on.
        /// </summary>
        private List<SimpleIconUI> simpleIconList;
        private GameObject simpleIconUIPrefab;
        private SimpleIconUI curSimpleIconUI;
        private RenderTexture modelTexture;
        private GameObject charModelGobj;
        private GameObject weaponModelGobj;
        /// <summary>
        /// Model name of a pending async load, or null when none is pending. Async callbacks drop
        /// any result whose name no longer matches, so a newer request or a cache hit cancels an
        /// older load.
        /// </summary>
        private string curLoadingCharModelName;
        private string curLoadingWeaponModelName;
        private string curTeamMemberDataID;
        /// <summary>
        /// IDs the member currently wears. SetUI and the equip completion re-read them from
        /// MainData; they decide the IsUsing icon and the default selection.
        /// </summary>
        private int usingWeaponID;
        private int usingEquipID;
        private TabType curTabType;
        /// <summary>
        /// Accessory IDs equipped on the selected item, in slot order. UpdateAccessoryIDList
        /// rebuilds this list, and it stays empty for items the member doesn't own.
        /// </summary>
        private List<string> accessoryIDList;
        private Color tabSelectColor = new Color32(255, 195, 50, 255);
        private Animator charAnimator;
        /// <summary>
        /// List position of the icon auto-selected when a tab opens.
        /// </summary>
        private int simpleIconIndex;

        /// <summary>
        /// Each block runs only while its field is still null, so SetUI can call this on every
        /// entry without creating anything twice. The render texture takes the RawImage's pixel
        /// size from the first call and gets a 16-bit depth buffer; later resizes of the image are
        /// not followed.
        /// </summary>
        private void InitUI()
        {
            if(topInfoUI == null)
            {
                var topInfoUIGobj = Instantiate(UIService.LoadUI(UIService.UIType.TopInfoUI));
                topInfoUIGobj.transform.SetParent(TopAreaParent, false);
                EvtaRio.Library.UIUtils.StretchUIGobj(topInfoUIGobj);

                topInfoUI = topInfoUIGobj.GetComponent<TopInfoUI>();
                topInfoUI.SetUIType(TopInfoUI.UIType.BackButton);
                topInfoUI.OnBackButtonCallback += OnBackButton;
            }

            if (simpleIconUIPrefab == null)
            {
                simpleIconUIPrefab = UIService.LoadUI(UIService.UIType.SimpleIconUI);
            }

            if (weaponDataArray == null || equipDataArray == null)
            {
                InitDataArrays();
            }

            if (modelTexture == null)
            {
                modelTexture = new RenderTexture((int)ModelRawImage.rectTransform.rect.width, (int)ModelRawImage.rectTransform.rect.height, 16);
                ModelCamera.targetTexture = modelTexture;
                ModelRawImage.texture = modelTexture;
            }

            if (simpleIconList == null)
            {
                simpleIconList = new List<SimpleIconUI>();
            }

            if (accessoryIDList == null)
            {
                accessoryIDList = new List<string>();
            }
        }

        public void SetUI(string pTeamMemberID, bool pEnterFromOtherState = true)
        {
            // InitUI must come first because the lines below use the icon list, data arrays and
            // render texture.
            InitUI();

            curTeamMemberDataID = pTeamMemberID;
            usingWeaponID = MainData.Instance.GetCurWeaponID(curTeamMemberDataID);
            usingEquipID = MainData.Instance.GetCurEquipID(curTeamMemberDataID);
            var _allyID = MainData.Instance.GetAllyID(curTeamMemberDataID);

            // The character model loads before the tab opens. When the load is async,
            // charModelGobj may still be null or show the previous model during the tab's first
            // selection, so UpdateWeaponInfo skips the weapon model then, and InitCharModel loads
            // the worn weapon once the load finishes.
            LoadCharModel(_allyID);

            // Entering from another screen always opens the weapon tab (index 0). Switching allies
            // passes false and keeps the tab that was open.
            if (pEnterFromOtherState)
            {
                OnTabButton(0);
            }
            else
            {
                OnTabButton((int)curTabType);
            }

            MidInfoScrollRect.verticalNormalizedPosition = 1.0f;
            SimpleIconScrollRect.verticalNormalizedPosition = 1.0f;
        }

        /// <summary>
        /// The camera's target is cleared before the texture is released and destroyed, so the
        /// camera never renders into a freed texture; the back-button handler is also removed from
        /// the TopInfoUI.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (topInfoUI != null)
            {
                topInfoUI.OnBackButtonCallback -= OnBackButton;
            }

            if (modelTexture != null)
            {
                ModelCamera.targetTexture = null;
                modelTexture.Release();
                Destroy(modelTexture);
                modelTexture = null;
            }
        }

        private void InitDataArrays()
        {
            weaponDataArray = WeaponDataManager.Instance.ToArray();
            equipDataArray = EquipDataManager.Instance.ToArray();
        }

        /// <summary>
        /// Comparison for ascending ID order, returning -1, 1 or 0, in the form List.Sort and
        /// Array.Sort accept.
        /// </summary>
        private int SortByWeaponID(WeaponData x, WeaponData y)
        {
            if (x.ID < y.ID)
            {
                return -1;
            }
            else if (x.ID > y.ID)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same ascending-ID comparison as SortByWeaponID, for equipment records.
        /// </summary>
        private int SortByEquipID(EquipData x, EquipData y)
        {
            if (x.ID < y.ID)
            {
                return -1;
            }
            else if (x.ID > y.ID)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        ///     取得目前穿戴的武器，在武器清單裡的編號.
        /// </summary>
        /// <returns>武器清單裡的編號.</returns>
        private int GetUsingWeaponIndex()
        {
            // Defaults to 0, so when the worn ID is missing from the list (filtered out, or -1 for
            // none) the first icon is used. This method also returns 0 for an empty list.
            var _i = 0;
            for (var _j = 0; _j < simpleIconList.Count; _j++)
            {
                if (usingWeaponID == simpleIconList[_j].ID)
                {
                    _i = _j;
                    break;
                }
            }
            return _i;
        }

        /// <summary>
        ///     取得目前穿戴的戰甲，在戰甲清單裡的編號.
        /// </summary>
        /// <returns>戰甲清單裡的編號.</returns>
        private int GetUsingEquipIndex()
        {
            // Falls back to index 0 when the worn equipment ID isn't found, the same way
            // GetUsingWeaponIndex does.
            var _i = 0;
            for (var _j = 0; _j < simpleIconList.Count; _j++)
            {
                if (usingEquipID == simpleIconList[_j].ID)
                {
                    _i = _j;
                    break;
                }
            }
            return _i;
        }

        private void CreateSimpleIcons(TabType pTabType)
        {
            ClearSimpleIcons();
            if (pTabType == TabType.Weapon)
            {
                CreateWeaponIcons();
            }
            else if (pTabType == TabType.Equip)
            {
                CreateEquipIcons();
            }

            // Row count is a ceiling division over the grid's fixed column count; for example, 10
            // icons with 4 columns gives ceil(2.5) = 3 rows for the content height.
            var _rowAmount = Mathf.CeilToInt((float)simpleIconList.Count / SimpleIconGridLayoutGroup.constraintCount);
            UIService.AdjustScrollRectContentHeight(SimpleIconParent, SimpleIconGridLayoutGroup, _rowAmount, 0f);
            SimpleIconScrollRect.verticalNormalizedPosition = 1.0f;
        }

        private void ClearSimpleIcons()
        {
            if (simpleIconList == null)
            {
                return;
            }

            // SelectMark is a child of the selected icon, so it is moved back under the scroll
            // rect first; otherwise it would be destroyed along with that icon.
            SelectMark.SetParent(SimpleIconScrollRect.transform, false);

            for (var _i = 0; _i < simpleIconList.Count; _i++)
            {
                // Destroy is deferred until the end of the frame, but the list is cleared right
                // away, so new icons can be added in the same call.
                Destroy(simpleIconList[_i].gameObject);
            }
            simpleIconList.Clear();
        }

        private void CreateWeaponIcons()
        {
            for (var _i = 0; _i < weaponDataArray.Length; _i++)
            {
                // Weapons are filtered twice: by whether this member's ally can use the weapon
                // type, and by CanPurchase being non-zero. Filtered weapons get no icon, so icon
                // positions do not match weaponDataArray positions.
                var _staticWeaponData = weaponDataArray[_i];
                var _allyID = MainData.Instance.GetAllyID(curTeamMemberDataID);
                if (!AllyService.CanUseWeapon(_allyID, _staticWeaponData.Type))
                {
                    continue;
                }
                if (_staticWeaponData.CanPurchase == 0)
                {
                    continue;
                }

                var _iconItemGobj = Instantiate<GameObject>(simpleIconUIPrefab);
                _iconItemGobj.transform.SetParent(SimpleIconParent, false);

                var _simpleIconUI = _iconItemGobj.GetComponent<SimpleIconUI>();
                UIService.LoadWeaponIcon(_simpleIconUI.IconImage, _staticWeaponData.Icon);
                _simpleIconUI.OnSimpleIconCallback += OnSimpleIcon;
                _simpleIconUI.SetID(_staticWeaponData.ID);
                // The index is the list count before the add, which keeps Index equal to list
                // position despite any skipped weapons.
                _simpleIconUI.SetIndex(simpleIconList.Count);
                _simpleIconUI.SetUsingText(LocalizationManager.Instance.GetLocalizedString(EQUIP_USING_TEXT));
                // Icon state: locked when the member hasn't unlocked the item, IsUsing when it is
                // the worn weapon, Normal otherwise.
                if (MainData.Instance.IsWeaponUnlocked(curTeamMemberDataID, _staticWeaponData.ID))
                {
                    if (_staticWeaponData.ID == usingWeaponID)
                    {
                        _simpleIconUI.SetUIType(SimpleIconUI.UIType.IsUsing);
                    }
                    else
                    {
                        _simpleIconUI.SetUIType(SimpleIconUI.UIType.Normal);
                    }
                }
                else
                {
                    _simpleIconUI.SetUIType(SimpleIconUI.UIType.IsLock);
                }
                simpleIconList.Add(_simpleIconUI);
            }
        }

        private void CreateEquipIcons()
        {
            // Unlike weapons, every equipment record gets an icon, with no type or purchasability
            // filter.
            for (var _i = 0; _i < equipDataArray.Length; _i++)
            {
                var _staticEquipData = equipDataArray[_i];
                var _iconItemGobj = Instantiate<GameObject>(simpleIconUIPrefab);
                _iconItemGobj.transform.SetParent(SimpleIconParent, false);

                var _simpleIconUI = _iconItemGobj.GetComponent<SimpleIconUI>();
                UIService.LoadEquipIcon(_simpleIconUI.IconImage, _staticEquipData.Icon);
                _simpleIconUI.OnSimpleIconCallback += OnSimpleIcon;
                _simpleIconUI.SetID(_staticEquipData.ID);
                _simpleIconUI.SetIndex(simpleIconList.Count);
                _simpleIconUI.SetUsingText(LocalizationManager.Instance.GetLocalizedString(EQUIP_USING_TEXT));
                // Uses the same locked, IsUsing and Normal rule as the weapon icons, checked
                // against the worn equipment ID.
                if (MainData.Instance.IsEquipUnlocked(curTeamMemberDataID, _staticEquipData.ID))
                {
                    if (_staticEquipData.ID == usingEquipID)
                    {
                        _simpleIconUI.SetUIType(SimpleIconUI.UIType.IsUsing);
                    }
                    else
                    {
                        _simpleIconUI.SetUIType(SimpleIconUI.UIType.Normal);
                    }
                }
                else
                {
                    _simpleIconUI.SetUIType(SimpleIconUI.UIType.IsLock);
                }
                simpleIconList.Add(_simpleIconUI);
            }
        }

        private void OnSimpleIcon(int pIndex, int pAllyID)
        {
            if (FirstEnterSoundType)
                EvtaRio.Library.AudioController.Instance.PlayDefaultClick();
            else
                FirstEnterSoundType = true;

            // curSimpleIconUI must be set before the refresh, because UpdateAccessoryIDList,
            // UpdateSlotAmount and both red-dot checks read its ID and state.
            curSimpleIconUI = simpleIconList[pIndex];
            UpdateCurSelectIconIndex(pIndex);
            CheckUpgradeMaterials();
            CheckAccessoryMaterials();
        }

        private void UpdateCurSelectIconIndex(int pIndex)
        {
            // Parenting the mark to the selected icon with worldPositionStays false places it at
            // that icon's local position.
            SelectMark.SetParent(curSimpleIconUI.transform, false);
            SetAttributesVisible();

            if (curTabType == TabType.Weapon)
            {
                UpdateWeaponInfo(pIndex);
            }
            else if (curTabType == TabType.Equip)
            {
                UpdateEquipInfo(pIndex);
            }
        }

        /// <summary>
        /// Hides or shows whole attribute rows through each text's parent. MaxHP and RunSpd are
        /// never touched here, so they stay visible on both tabs.
        /// </summary>
        private void SetAttributesVisible()
        {
            if (curTabType == TabType.Weapon)
            {
                AtkText.transform.parent.gameObject.SetActive(true);
                AtkRangeText.transform.parent.gameObject.SetActive(true);
                RateOfFireText.transform.parent.gameObject.SetActive(true);
                HitText.transform.parent.gameObject.SetActive(true);
                DodgeText.transform.parent.gameObject.SetActive(false);
                MaxAmmoText.transform.parent.gameObject.SetActive(true);
                ReloadTimeText.transform.parent.gameObject.SetActive(true);
            }
            else if (curTabType == TabType.Equip)
            {
                AtkText.transform.parent.gameObject.SetActive(false);
                AtkRangeText.transform.parent.gameObject.SetActive(false);
                RateOfFireText.transform.parent.gameObject.SetActive(false);
                HitText.transform.parent.gameObject.SetActive(false);
                DodgeText.transform.parent.gameObject.SetActive(true);
                MaxAmmoText.transform.parent.gameObject.SetActive(false);
                ReloadTimeText.transform.parent.gameObject.SetActive(false);
            }
        }

        private void UpdateWeaponInfo(int pIndex)
        {
            // The accessory list is rebuilt before the mid panel, because UpdateSlotAmount inside
            // UpdateMidWeaponInfo reads accessoryIDList by slot.
            var _staticWeaponData = WeaponDataManager.Instance.Find(simpleIconList[pIndex].ID);
            UpdateAccessoryIDList();
            UpdateMidWeaponInfo(_staticWeaponData);

            // The preview swaps to the selected weapon, even a locked one, but only once a
            // character model exists to hold it.
            if (charModelGobj != null)
            {
                LoadWeaponModel(_staticWeaponData.ID);
            }

            // Locked items show only the Buy button, with the currency icon and price taken from
            // the static record; owned items show Equip, Accessory and Upgrade instead.
            if (curSimpleIconUI.CurUIType == SimpleIconUI.UIType.IsLock)
            {
                BuyButton.SetActive(true);
                EquipButton.SetActive(false);
                AccessoryButton.SetActive(false);
                UpgradeButton.SetActive(false);

                UIService.LoadResourceIcon(CurrencyImage, (ResourceType)_staticWeaponData.PriceType);
                PriceText.text = _staticWeaponData.Price.ToString();
            }
            else
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(true);
                AccessoryButton.SetActive(true);
                UpgradeButton.SetActive(true);
            }
        }

        private void UpdateMidWeaponInfo(WeaponData pStaticWeaponData)
        {
            // Wearing data is null for an item the member doesn't own. In that case a
            // default-constructed upgrade record is added in place of the accumulated upgrades for
            // the item's level.
            var _weaponWearingData = MainData.Instance.GetWearingData(CharacterWearing.WEAPON, curTeamMemberDataID, pStaticWeaponData.ID.ToString());
            WeaponUpgradeData _weaponUpgradeData = null;
            if (_weaponWearingData != null)
            {
                _weaponUpgradeData = WeaponUpgradeDataManager.Instance.GetAccumulatedUpgradeData(pStaticWeaponData.ID, _weaponWearingData.Level);
            }
            else
            {
                _weaponUpgradeData = new WeaponUpgradeData();
            }

            var _accessoryAttributeChangeDic = EquipService.GetAccessoryAttributeChangeDict(_weaponWearingData);

            NameText.text = LocalizationManager.Instance.GetLocalizedString(pStaticWeaponData.Name);
            UpdateSlotAmount(pStaticWeaponData.Slot);

            // Each stat shows base value plus accumulated upgrade value, followed by the text
            // EquipService builds for that attribute from the accessory change dictionary.
            MaxHPText.text = (pStaticWeaponData.MaxHP + _weaponUpgradeData.MaxHP).ToString();
            MaxHPText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.MaxHP, _accessoryAttributeChangeDic);

            AtkText.text = (pStaticWeaponData.Atk + _weaponUpgradeData.Atk).ToString();
            AtkText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.Atk, _accessoryAttributeChangeDic);

            AtkRangeText.text = (pStaticWeaponData.AtkRange + _weaponUpgradeData.AtkRange).ToString();
            AtkRangeText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.AtkRange, _accessoryAttributeChangeDic);

            RateOfFireText.text = (pStaticWeaponData.RateOfFire + _weaponUpgradeData.RateOfFire).ToString();
            RateOfFireText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.RateOfFire, _accessoryAttributeChangeDic);

            // Hit is stored as a fraction and shown as a rounded percent; for example, 0.754
            // becomes 75.4, which RoundToInt turns into 75 before it is formatted into the
            // localized percent string.
            HitText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(PERCENT_TEXT_FORMAT), Mathf.RoundToInt((pStaticWeaponData.Hit + _weaponUpgradeData.Hit).AsFloat() * 100));
            HitText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.Hit, _accessoryAttributeChangeDic);

            RunSpdText.text = (pStaticWeaponData.RunSpd + _weaponUpgradeData.RunSpd).ToString();
            RunSpdText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.RunSpd, _accessoryAttributeChangeDic);

            MaxAmmoText.text = (pStaticWeaponData.MaxAmmo + _weaponUpgradeData.MaxAmmo).ToString();
            MaxAmmoText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.MaxAmmo, _accessoryAttributeChangeDic);

            ReloadTimeText.text = (pStaticWeaponData.ReloadTime + _weaponUpgradeData.ReloadTime).ToString();
            ReloadTimeText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.ReloadTime, _accessoryAttributeChangeDic);

            // Runs last so the panel height matches the row count of the current tab.
            UpdateMidInfoHeight();
        }

        private void UpdateEquipInfo(int pIndex)
        {
            // Follows the same order as UpdateWeaponInfo, but with no model swap, since equipment
            // has no preview model here.
            var _staticEquipData = EquipDataManager.Instance.Find(simpleIconList[pIndex].ID);
            UpdateAccessoryIDList();
            UpdateMidEquipInfo(_staticEquipData);

            if (curSimpleIconUI.CurUIType == SimpleIconUI.UIType.IsLock)
            {
                BuyButton.SetActive(true);
                EquipButton.SetActive(false);
                AccessoryButton.SetActive(false);
                UpgradeButton.SetActive(false);

                UIService.LoadResourceIcon(CurrencyImage, (ResourceType)_staticEquipData.PriceType);
                PriceText.text = _staticEquipData.Price.ToString();
            }
            else
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(true);
                AccessoryButton.SetActive(true);
                UpgradeButton.SetActive(true);
            }
        }

        private void UpdateMidEquipInfo(EquipData pStaticEquipData)
        {
            // Like the weapon path, an unowned item has no wearing data, and a default-constructed
            // upgrade record is used in its place.
            var _equipWearingData = MainData.Instance.GetWearingData(CharacterWearing.EQUIP, curTeamMemberDataID, pStaticEquipData.ID.ToString());
            EquipUpgradeData _equipUpgradeData = null;
            if (_equipWearingData != null)
            {
                _equipUpgradeData = EquipUpgradeDataManager.Instance.GetAccumulatedUpgradeData(pStaticEquipData.ID, _equipWearingData.Level);
            }
            else
            {
                _equipUpgradeData = new EquipUpgradeData();
            }

            var _accessoryAttributeChangeDic = EquipService.GetAccessoryAttributeChangeDict(_equipWearingData);

            NameText.text = LocalizationManager.Instance.GetLocalizedString(pStaticEquipData.Name);
            UpdateSlotAmount(pStaticEquipData.Slot);

            MaxHPText.text = (pStaticEquipData.MaxHP + _equipUpgradeData.MaxHP).ToString();
            MaxHPText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.MaxHP, _accessoryAttributeChangeDic);

            // Dodge is shown as a percent in the same way as Hit: the fraction is multiplied by
            // 100 and rounded to an int.
            DodgeText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(PERCENT_TEXT_FORMAT), Mathf.RoundToInt((pStaticEquipData.Dodge + _equipUpgradeData.Dodge).AsFloat() * 100));
            DodgeText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.Dodge, _accessoryAttributeChangeDic);

            RunSpdText.text = (pStaticEquipData.RunSpd + _equipUpgradeData.RunSpd).ToString();
            RunSpdText.text += EquipService.GetAccessoryAttributeValueChangeText(CharAttribute.RunSpd, _accessoryAttributeChangeDic);

            UpdateMidInfoHeight();
        }

        private void UpdateMidInfoHeight()
        {
            var _attributeAmount = 0;

            if (curTabType == TabType.Weapon)
            {
                _attributeAmount = WEAPON_ATTRIBUTE_AMOUNT;
            }
            else if (curTabType == TabType.Equip)
            {
                _attributeAmount = EQUIP_ATTRIBUTE_AMOUNT;
            }

            //Top + Height * N + Spacing * (N - 1) + Bottom.
            var _addHeight = AttributeGridLayoutGroup.padding.top +
                AttributeGridLayoutGroup.cellSize.y * _attributeAmount +
                AttributeGridLayoutGroup.spacing.y * (_attributeAmount - 1) + 
                AttributeGridLayoutGroup.padding.bottom;

            AttributeTrans.sizeDelta = new Vector2(AttributeTrans.sizeDelta.x, _addHeight);
            MidInfoTrans.sizeDelta = new Vector2(MidInfoTrans.sizeDelta.x, BASE_MID_INFO_HEIGHT + _addHeight);
        }

        /// <summary>
        ///     Socket如果小於數量，則檢查玩家的資料，是否有已經配裝的AccessoryIcon在裡面.
        /// </summary>
        /// <param name="pSlotAmount"></param>
        private void UpdateSlotAmount(int pSlotAmount)
        {
            // Chooses which wearing category to read for the selected icon; the default of WEAPON
            // covers the weapon tab.
            var _weaponCategory = CharacterWearing.WEAPON;
            switch (curTabType)
            {
                case TabType.Weapon:
                    _weaponCategory = CharacterWearing.WEAPON;
                    break;

                case TabType.Equip:
                    _weaponCategory = CharacterWearing.EQUIP;
                    break;
            }
            var _weaponWearingData = MainData.Instance.GetWearingData(_weaponCategory, curTeamMemberDataID, curSimpleIconUI.ID.ToString());
            // Slots at or beyond the item's slot count are hidden. For example, with Slot 3 and
            // one equipped accessory, slot 0 shows its icon, slots 1 and 2 show the empty
            // placeholder, and the rest are hidden.
            for (var _i = 0; _i < SlotButtonArray.Length; _i++)
            {
                if (_i < pSlotAmount)
                {
                    SlotButtonArray[_i].SetActive(true);

                    if (_weaponWearingData != null && _i < _weaponWearingData.EquippedAccessories.Count)
                    {
                        // accessoryIDList was built from the same wearing data, so its index i
                        // matches EquippedAccessories index i.
                        var _staticAccessoryData = AccessoryDataManager.Instance.Find(accessoryIDList[_i]);
                        UIService.LoadAccessoryIcon(AccessoryImageArray[_i], _staticAccessoryData.Icon);
                        EmptyGobjArray[_i].SetActive(false);
                    }
                    else
                    {
                        EmptyGobjArray[_i].SetActive(true);
                        AccessoryImageArray[_i].enabled = false;
                    }
                }
                else
                {
                    SlotButtonArray[_i].SetActive(false);
                }
            }
        }

        private void UpdateAccessoryIDList()
        {
            // The list is cleared first, so an item without wearing data leaves it empty;
            // OnAccessoryIcon then ignores every slot press.
            accessoryIDList.Clear();
            var _weaponCategory = CharacterWearing.WEAPON;
            switch (curTabType)
            {
                case TabType.Weapon:
                    _weaponCategory = CharacterWearing.WEAPON;
                    break;

                case TabType.Equip:
                    _weaponCategory = CharacterWearing.EQUIP;
                    break;
            }
            var _weaponWearingData = MainData.Instance.GetWearingData(_weaponCategory, curTeamMemberDataID, curSimpleIconUI.ID.ToString());
            if (_weaponWearingData == null)
            {
                return;
            }

            for (var _i = 0; _i < _weaponWearingData.EquippedAccessories.Count; _i++)
            {
                var _accessoryProductionData = _weaponWearingData.EquippedAccessories[_i];
                accessoryIDList.Add(_accessoryProductionData.Id);
            }
        }

        private void LoadCharModel(int pAllyID)
        {
            var _ally = AllyDataManager.Instance.Find(pAllyID);
            var _staticCharData = CharDataManager.Instance.Find(_ally.CharID);
            // A load already pending for this model name is not requested again.
            if (curLoadingCharModelName == _staticCharData.ModelName)
            {
                return;
            }

            // The cache in CharService is a dictionary keyed by model name that holds live
            // instances and is also used for weapon models. A cache hit reuses the instance and
            // clears the pending name, so any slower async result for another model is dropped.
            if (CharService.modelCacheDict.ContainsKey(_staticCharData.ModelName))
            {
                curLoadingCharModelName = null;
                if (charModelGobj != null)
                {
                    charModelGobj.SetActive(false);
                }
                charModelGobj = CharService.modelCacheDict[_staticCharData.ModelName];
                charModelGobj.SetActive(true);
                InitCharModel(pAllyID, _staticCharData);
            }
            else
            {
                curLoadingCharModelName = _staticCharData.ModelName;
                CharacterCreator.LoadModelPrefabAsync(_staticCharData.ModelName, delegate (string pName, UnityEngine.Object pObj)
                {
                    // Drops the result if a newer request or a cache hit replaced this load while
                    // it was in flight.
                    if(curLoadingCharModelName != pName)
                    {
                        return;
                    }
                    curLoadingCharModelName = null;

                    if (charModelGobj != null)
                    {
                        charModelGobj.SetActive(false);
                    }
                    charModelGobj = Instantiate(pObj) as GameObject;
                    // The whole hierarchy goes onto the "UI Model" layer, and the new instance is
                    // cached by model name so later visits reuse it instead of loading again.
                    charModelGobj.SetLayerRecursively(LayerMask.NameToLayer("UI Model"));
                    CharService.modelCacheDict[_staticCharData.ModelName] = charModelGobj;
                    InitCharModel(pAllyID, _staticCharData);
                });
            }
        }

        private void InitCharModel(int pAllyID, CharData pStaticCharData)
        {
            // Rotation is reset because a cached instance keeps whatever rotation OnDragModelImage
            // gave it earlier.
            charModelGobj.transform.rotation = Quaternion.identity;
            charModelGobj.transform.SetParent(ModelParent, false);
            charAnimator = charModelGobj.GetComponentInChildren<Animator>();
            
            var _teamMemberDataID = MainData.Instance.GetTeamMemberDataIDByAllyID(pAllyID);
            var _curWeaponID = MainData.Instance.GetCurWeaponID(_teamMemberDataID);
            // A current weapon ID of -1 means the member wears no weapon, so the character's
            // default WeaponID is shown instead.
            if (_curWeaponID == -1)
            {
                _curWeaponID = pStaticCharData.WeaponID;
            }
            LoadWeaponModel(_curWeaponID);
        }

        private void LoadWeaponModel(int pWeaponID)
        {
            var _staticWeaponData = WeaponDataManager.Instance.Find(pWeaponID);
            var _resourcePath = string.Format(WEAPON_PREFAB_PATH, _staticWeaponData.ModelName);
            // The pending-name check comes after the lookup and path formatting, so an unknown
            // weapon ID fails at Find before any request is made.
            if(curLoadingWeaponModelName == _staticWeaponData.ModelName)
            {
                return;
            }

            // The cache-hit and async paths mirror LoadCharModel: hide the old weapon instance,
            // reuse or instantiate the new one, and let a newer request cancel an older one
            // through curLoadingWeaponModelName.
            if (CharService.modelCacheDict.ContainsKey(_staticWeaponData.ModelName))
            {
                if (weaponModelGobj != null)
                {
                    weaponModelGobj.SetActive(false);
                }
                curLoadingWeaponModelName = null;
                weaponModelGobj = CharService.modelCacheDict[_staticWeaponData.ModelName];
                weaponModelGobj.SetActive(true);
                InitWeaponModel(_staticWeaponData);
            }
            else
            {
                curLoadingWeaponModelName = _staticWeaponData.ModelName;
                ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, _resourcePath, _staticWeaponData.ModelName, delegate (string pName, UnityEngine.Object pObj)
                {
                    if (curLoadingWeaponModelName != pName)
                    {
                        return;
                    }
                    curLoadingWeaponModelName = null;

                    if (weaponModelGobj != null)
                    {
                        weaponModelGobj.SetActive(false);
                    }
                    weaponModelGobj = Instantiate(pObj) as GameObject;
                    weaponModelGobj.SetLayerRecursively(LayerMask.NameToLayer("UI Model"));
                    CharService.modelCacheDict[_staticWeaponData.ModelName] = weaponModelGobj;
                    InitWeaponModel(_staticWeaponData);
                });
            }
        }

        /// <summary>
        /// Requires charModelGobj to be set, since the weapon is parented to its
        /// CharacterStateController's RightWeaponAnchor. That's why UpdateWeaponInfo checks the
        /// character model first, and InitCharModel only calls this after setting it.
        /// </summary>
        private void InitWeaponModel(WeaponData pStaticWeaponData)
        {
            var _stateController = charModelGobj.GetComponent<CharacterStateController>();
            weaponModelGobj.transform.rotation = new Quaternion();
            weaponModelGobj.transform.SetParent(_stateController.RightWeaponAnchor, false);
			// Switches the animator to the weapon's action type, so the character's pose follows
			// the weapon being previewed.
			CharService.UpdateAnimatorActionType(charAnimator, pStaticWeaponData.ActionType);
        }

        /// <summary>
        /// Brings the preview back to the weapon the member actually wears, replacing whatever
        /// weapon the user is browsing.
        /// </summary>
        private void ResetWeaponModel()
        {
            LoadWeaponModel(usingWeaponID);
        }

        /// <summary>
        /// Redraws the selected item by its stored Index and re-runs both red-dot checks, so the
        /// owner can refresh this screen after changing that item's data.
        /// </summary>
        public void UpdateCurGoodsInfo()
        {
            if (curTabType == TabType.Weapon)
            {
                UpdateWeaponInfo(curSimpleIconUI.Index);
            }
            else if (curTabType == TabType.Equip)
            {
                UpdateEquipInfo(curSimpleIconUI.Index);
            }

            CheckUpgradeMaterials();
            CheckAccessoryMaterials();
        }

        /// <summary>
        /// 檢查升級素材是否足夠.
        /// </summary>
        private void CheckUpgradeMaterials()
        {
            // Locked items are skipped and their red dots are left as they were; their Upgrade
            // button is hidden anyway. Unlocked items are expected to have wearing data, since
            // Level is read from it without a null check.
            if (curSimpleIconUI.CurUIType != SimpleIconUI.UIType.IsLock)
            {
                WearingData _wearingData = null;
                UpgradableGoodsData _upgradableGoodsData = null;
                var _weaponCategory = CharacterWearing.WEAPON;
                int _haveAmount = 0;
                var _canUpgrade = true;
                if (curTabType == TabType.Weapon)
                {
                    _weaponCategory = CharacterWearing.WEAPON;
                    _wearingData = MainData.Instance.GetWearingData(_weaponCategory, curTeamMemberDataID, curSimpleIconUI.ID.ToString());
                    // Looks up the record for the next level (Level + 1). A null result, such as
                    // no further level, turns the red dot off.
                    _upgradableGoodsData = WeaponUpgradeDataManager.Instance.GetUpgradeData(curSimpleIconUI.ID, _wearingData.Level + 1);
                }
                else if (curTabType == TabType.Equip)
                {
                    _weaponCategory = CharacterWearing.EQUIP;
                    _wearingData = MainData.Instance.GetWearingData(_weaponCategory, curTeamMemberDataID, curSimpleIconUI.ID.ToString());
                    _upgradableGoodsData = EquipUpgradeDataManager.Instance.GetUpgradeData(curSimpleIconUI.ID, _wearingData.Level + 1);
                }

                if (_upgradableGoodsData == null)
                {
                    _canUpgrade = false;
                }
                else
                {
                    // The red dot stays on only if every required material count is met; for
                    // example, needing 5 of a material while holding 3 turns it off at that entry.
                    // An empty material list leaves it on.
                    foreach (var _materialPair in _upgradableGoodsData.Materials)
                    {
                        _haveAmount = MainData.Instance.GetMaterialAmount(_materialPair.Key);
                        if (_haveAmount < _materialPair.Value)
                        {
                            _canUpgrade = false;
                            break;
                        }
                    }
                }

                UpgradeRedDot.SetActive(_canUpgrade);
            }
        }

        /// <summary>
        /// 檢查裝配材料是否足夠.
        /// </summary>
        private void CheckAccessoryMaterials()
        {
            if (curSimpleIconUI.CurUIType != SimpleIconUI.UIType.IsLock)
            {
                GoodsData _goodsData = null;
                if (curTabType == TabType.Weapon)
                {
                    _goodsData = WeaponDataManager.Instance.Find(curSimpleIconUI.ID);
                }
                else if (curTabType == TabType.Equip)
                {
                    _goodsData = EquipDataManager.Instance.Find(curSimpleIconUI.ID);
                }

                var _haveAmount = 0;
                var _canEquipAccessory = true;
                // An item with no AccessoryProbability key can't take accessories, so the red dot
                // is off. Otherwise, the materials come from that probability record and are
                // checked the same way as upgrades.
                if (_goodsData.AccessoryProbability == null)
                {
                    _canEquipAccessory = false;
                }
                else
                {
                    var _accessoryProbability = AccessoryProbabilityDataManager.Instance.Find(_goodsData.AccessoryProbability);
                    foreach (var _materialPair in _accessoryProbability.Materials)
                    {
                        _haveAmount = MainData.Instance.GetMaterialAmount(_materialPair.Key);
                        if (_haveAmount < _materialPair.Value)
                        {
                            _canEquipAccessory = false;
                            break;
                        }
                    }
                }

                AccessoryRedDot.SetActive(_canEquipAccessory);
            }
        }

        private void OnBackButton()
        {
            // The models are cached, shared instances that stay alive, so they are hidden here to
            // keep them from showing after this screen closes.
            if(charModelGobj != null)
            {
                charModelGobj.SetActive(false);
            }

            if(weaponModelGobj != null)
            {
                weaponModelGobj.SetActive(false);
            }

            if (OnBackButtonCallback != null)
            {
                OnBackButtonCallback(curTeamMemberDataID);
            }
        }

        public void OnDragModelImage(BaseEventData pData)
        {
            if (charModelGobj == null)
            {
                return;
            }

            var _eventData = pData as PointerEventData;
            // Drag turns the model about the world up axis by the negative horizontal pointer
            // delta; for example, dragging 10 pixels right turns it by -10 degrees. The event data
            // is assumed to be a PointerEventData.
            charModelGobj.transform.Rotate(Vector3.up, -_eventData.delta.x);
        }

        public void OnTabButton(int pIndex)
        {
            if (FirstEnterSoundType)
            {
                EvtaRio.Library.AudioController.Instance.PlayDefaultClick();
                FirstEnterSoundType = false;
            }

            // The int is cast straight to TabType, then the icon grid is rebuilt before any
            // selection, because the worn-item index search runs over the new list.
            curTabType = (TabType)pIndex;
            CreateSimpleIcons(curTabType);

            if (curTabType == TabType.Weapon)
            {
                WeaponTabText.color = tabSelectColor;
                EquipTabText.color = Color.white;
                simpleIconIndex = GetUsingWeaponIndex();
            }
            else if(curTabType == TabType.Equip)
            {
                WeaponTabText.color = Color.white;
                EquipTabText.color = tabSelectColor;
                simpleIconIndex = GetUsingEquipIndex();
            }
            var _allyID = MainData.Instance.GetAllyID(curTeamMemberDataID);
            // Auto-selects the worn item, or the first icon when it isn't listed, which runs the
            // full OnSimpleIcon refresh path.
            OnSimpleIcon(simpleIconIndex, _allyID);
        }

        public void OnBuyButton()
        {
            EvtaRio.Library.AudioController.Instance.PlayDefaultClick();

            GoodsData _goodsData = null;

            if (curTabType == TabType.Weapon)
            {
                _goodsData = WeaponDataManager.Instance.Find(curSimpleIconUI.ID);
            }
            else if (curTabType == TabType.Equip)
            {
                _goodsData = EquipDataManager.Instance.Find(curSimpleIconUI.ID);
            }

            var _goodsMessage = LocalizationManager.Instance.GetLocalizedString(PURCHASE_CONFIRM_TEXT);
            // The localized item name is formatted into the confirmation text; confirming sends
            // the buy request, and cancelling only plays the cancel sound.
            var _goodsName = LocalizationManager.Instance.GetLocalizedString(_goodsData.Name);

            _goodsMessage = string.Format(_goodsMessage, _goodsName);

            UIService.ShowConfirmUI(ConfirmUI.UIType.TwoBtn, _goodsMessage, null, (object pObj) =>
            {
                CallBuyButtonCallback();
            }, (object pObj) =>
            {
                EvtaRio.Library.AudioController.Instance.PlayDefaultCancel();
            });
        }

        private void CallBuyButtonCallback()
        {
            if (OnBuyButtonCallback != null)
            {
                // The request carries the open tab, the selected item ID and the team member ID,
                // the same three values every button handler sends.
                var _equipRequestParams = new EquipRequestParams(curTabType, curSimpleIconUI.ID, curTeamMemberDataID);
                OnBuyButtonCallback(_equipRequestParams, () =>
                {
                    // Runs only when the receiver invokes the completion action: the icon is
                    // unlocked, the owned-item buttons are shown, the red dots are rechecked, and
                    // the purchase is then equipped straight away through OnEquipButton.
                    curSimpleIconUI.SetUIType(SimpleIconUI.UIType.Normal);

                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    AccessoryButton.SetActive(true);
                    UpgradeButton.SetActive(true);

                    CheckUpgradeMaterials();
                    CheckAccessoryMaterials();

                    OnEquipButton();
                });
            }
        }

        public void OnEquipButton()
        {
            // Selecting the worn item again sends no request.
            switch (curTabType)
            {
                case TabType.Weapon:
                    if (usingWeaponID == curSimpleIconUI.ID)
                    {
                        return;
                    }
                    break;
                case TabType.Equip:
                    if (usingEquipID == curSimpleIconUI.ID)
                    {
                        return;
                    }
                    break;
            }

            if (OnEquipButtonCallback != null)
            {
                var _equipRequestParams = new EquipRequestParams(curTabType, curSimpleIconUI.ID, curTeamMemberDataID);
                OnEquipButtonCallback(_equipRequestParams, () =>
                {
                    // Before the worn IDs are refreshed, the old worn icon is found and reset to
                    // Normal, but only if it still shows IsUsing. This matters because the lookup
                    // falls back to index 0 when the old ID isn't in the list.
                    int _beforeIndex = -1;
                                switch (curTabType)
                    {
                        case TabType.Weapon:
                            _beforeIndex = GetUsingWeaponIndex();
                            EvtaRio.Library.AudioController.Instance.PlaySound(SoundType.armory_equip_01.ToString());
                            break;
                        case TabType.Equip:
                            _beforeIndex = GetUsingEquipIndex();
                            EvtaRio.Library.AudioController.Instance.PlaySound(SoundType.armory_equip_02.ToString());
                            break;
                    }
                    if (simpleIconList[_beforeIndex].CurUIType == SimpleIconUI.UIType.IsUsing)
                    {
                        simpleIconList[_beforeIndex].SetUIType(SimpleIconUI.UIType.Normal);
                    }

                    // Both IDs are re-read from MainData, not taken from the request, so the
                    // marker follows what the data layer recorded.
                    usingWeaponID = MainData.Instance.GetCurWeaponID(curTeamMemberDataID);
                    usingEquipID = MainData.Instance.GetCurEquipID(curTeamMemberDataID);

                    int _index = -1;
                    switch (curTabType)
                    {
                        case TabType.Weapon:
                            _index = GetUsingWeaponIndex();
                            break;
                        case TabType.Equip:
                            _index = GetUsingEquipIndex();
                            break;
                    }
                    simpleIconList[_index].SetUIType(SimpleIconUI.UIType.IsUsing);
                });
            }
        }

        public void OnAccessoryButton()
        {
            // Both the click sound and the request only happen when a receiver is attached.
            if (OnAccessoryButtonCallback != null)
            {
                EvtaRio.Library.AudioController.Instance.PlayDefaultClick();

                var _equipRequestParams = new EquipRequestParams(curTabType, curSimpleIconUI.ID, curTeamMemberDataID);
                OnAccessoryButtonCallback(_equipRequestParams);
            }
        }

        public void OnUpgradeButton()
        {
            // Like the accessory button, this plays no sound and does nothing when no upgrade
            // receiver is attached.
            if (OnUpgradeButtonCallback != null)
            {
                EvtaRio.Library.AudioController.Instance.PlayDefaultClick();

                var _equipRequestParams = new EquipRequestParams(curTabType, curSimpleIconUI.ID, curTeamMemberDataID);
                OnUpgradeButtonCallback(_equipRequestParams);
            }
        }

        public void OnPrevAllyButton()
        {
            EvtaRio.Library.AudioController.Instance.PlayDefaultClick();
            // Clearing the flag means the SetUI that follows plays no extra click for its tab and
            // icon selection; only this button's click is heard.
            FirstEnterSoundType = false;
            
            var _teamMemberData = MainData.Instance.GetPrevClientTeamMemberData(curTeamMemberDataID);
            // Passing false keeps the open tab while the UI reloads for the neighbouring team
            // member.
            SetUI(_teamMemberData.TeamMemberData.Id, false);
        }

        public void OnNextAllyButton()
        {
            EvtaRio.Library.AudioController.Instance.PlayDefaultClick();
            FirstEnterSoundType = false;

            var _teamMemberData = MainData.Instance.GetNextClientTeamMemberData(curTeamMemberDataID);
            SetUI(_teamMemberData.TeamMemberData.Id, false);
        }

        public void OnAccessoryIcon(int pIndex)
        {
            if (pIndex >= accessoryIDList.Count)
            {
                //沒有接到ID = 尚未配件.
                return;
            }

            GoodsData _goodsData = null;
            var _weaponCategory = CharacterWearing.WEAPON;
            switch (curTabType)
            {
                case TabType.Weapon:
                    _weaponCategory = CharacterWearing.WEAPON;
                    _goodsData = WeaponDataManager.Instance.Find(curSimpleIconUI.ID);
                    break;

                case TabType.Equip:
                    _weaponCategory = CharacterWearing.EQUIP;
                    _goodsData = EquipDataManager.Instance.Find(curSimpleIconUI.ID);
                    break;
            }

            // Wearing data must exist here, since accessoryIDList only has entries for owned
            // items; EquippedAccessories[pIndex] lines up with accessoryIDList[pIndex] because
            // both come from the same list.
            var _weaponWearingData = MainData.Instance.GetWearingData(_weaponCategory, curTeamMemberDataID, curSimpleIconUI.ID.ToString());
            var _staticAccessoryData = AccessoryDataManager.Instance.Find(accessoryIDList[pIndex]);
            // The tip shows the accessory's name and description, plus the attribute-change text
            // built from the item's static data and that slot's rolled Properties.
            UIService.ShowTipsUI(_staticAccessoryData.Name, _staticAccessoryData.Description, EquipService.GetAttributeChangeTextForAccessoryIconUI(_goodsData, _weaponWearingData.EquippedAccessories[pIndex].Properties));
        }
    }
}
