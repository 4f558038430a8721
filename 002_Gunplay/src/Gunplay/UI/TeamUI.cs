/*
 * Runs the team screen: a grid of every ally, a row of current team members, a details panel and a
 * 3D preview of the selected character holding its weapon. OnEnable runs Init, which builds the
 * icon lists once, and a caller then invokes SetUI to pick the starting member. Tapping an icon
 * selects it and marks the other list's Normal icons as Change targets. Tapping a Change target
 * sends the new formation to the server and updates local state only after success. Character and
 * weapon models load asynchronously into a shared cache, and late results for stale requests are
 * dropped.
 */
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using Gunplay.Character;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CynoFen;
using WeaponData = Gunplay.Data.WeaponData;

namespace Gunplay.UI
{
    /// <summary>
    /// Screen controller for viewing allies, swapping them into team slots, and buying or equipping
    /// them; outside code supplies the back, armory and buy actions through the public callbacks.
    /// </summary>
    public class TeamUI : BaseUI, IJoystickController
    {
        public const string PREFAB_NAME = "Main/TeamUI";
        [SerializeField] private RectTransform TopAreaParent;
        [SerializeField] private RectTransform AllyIconParent;
        [SerializeField] private GridLayoutGroup AllyIconGridLayoutGroup;
        [SerializeField] private ScrollRect AllyIconScrollRect;
        [SerializeField] private RectTransform AllySelectMark;
        [SerializeField] private RectTransform TeamMemberSelectMark;
        [SerializeField] private Image RankImage;
        [SerializeField] private RisingText AllyNameText;
        [SerializeField] private RisingText ExpText;
        [SerializeField] private RisingText HPText;
        [SerializeField] private RisingText RunSpdText;
        [SerializeField] private Image Skill1Image;
        [SerializeField] private Image Skill2Image;
        [SerializeField] private Image Skill3Image;
        [SerializeField] private RisingText InfoText;
        [SerializeField] private RectTransform InfoTrans;
        [SerializeField] private RectTransform AllyInfoTrans;
        [SerializeField] private ScrollRect AllyInfoScrollRect;
        [SerializeField] private GameObject BuyButton;
        [SerializeField] private GameObject ArmoryButton;
        [SerializeField] private Image CurrencyImage;
        [SerializeField] private RisingText PriceText;
        [SerializeField] private RectTransform TeamMemberIconParent;
        [SerializeField] private Camera ModelCamera;
        [SerializeField] private RawImage ModelRawImage;
        [SerializeField] private Transform ModelParent;
        /// <summary>
        /// When false, the next ally selection skips its click sound and sets this to true. The
        /// previous and next buttons reset it because they have already played their own click.
        /// </summary>
        public bool FirstEnterSoundType = false;
        public Action OnBackButtonCallback = null;
        public Action<string> OnArmoryButtonCallback = null;
        /// <summary>
        /// Receives the ally ID to buy and a completion action. The caller must invoke that action
        /// once the purchase succeeds so the icon unlocks and the armory button appears.
        /// </summary>
        public Action<int, Action> OnBuyButtonCallback = null;
        private TopInfoUI topInfoUI = null;
        /// <summary>
        /// Built from AllyDataManager in InitAllyDataArray and index-aligned with allyIconList, so
        /// the same index addresses an ally's data and its icon.
        /// </summary>
        private AllyData[] allyDataArray = null;
        private List<SimpleIconUI> allyIconList = null;
        private List<SimpleIconUI> teamMemberIconList = null;
        private GameObject simpleIconUIPrefab = null;
        /// <summary>
        /// Formation IDs, one per team slot and index-aligned with teamMemberIconList. Slots are
        /// changed only inside a successful server callback.
        /// </summary>
        private string[] teamMemberIDArray = null;
        /// <summary>
        /// Icon tapped on the previous click. A swap pairs it with the current Change icon: in
        /// OnAllyIcon it supplies the team slot index, and in OnTeamMemberIcon it supplies the
        /// incoming ally ID.
        /// </summary>
        private SimpleIconUI prevSimpleIconUI = null;
        private SimpleIconUI curSimpleIconUI = null;
        private RenderTexture modelTexture = null;
        private GameObject charModelGobj = null;
        private GameObject weaponModelGobj = null;
        /// <summary>
        /// Model name of the character load still in flight, or null. Async callbacks compare
        /// against it so only the newest request is shown.
        /// </summary>
        private string curLoadingCharModelName = null;
        /// <summary>
        /// Weapon counterpart of curLoadingCharModelName, guarding ResourceLoader callbacks the
        /// same way.
        /// </summary>
        private string curLoadingWeaponModelName = null;
        /// <summary>
        /// Skill data for the ally shown in the middle panel, kept so OnSkillIcon can open tips for
        /// it later.
        /// </summary>
        private SkillData staticSkill1Data = null;
        private SkillData staticSkill2Data = null;
        private SkillData staticSkill3Data = null;
        private Animator charAnimator = null;
        private int allyIndex = 0;
        /// <summary>
        /// Team slot targeted by the pending swap. It is read again inside the success callback,
        /// which runs after the server answers.
        /// </summary>
        private int teamMemberIndex = 0;
        /// <summary>
        /// Format for the Resources folder of a weapon prefab; for a model named Rifle01 it yields
        /// Prefab/Weapon/Rifle01/.
        /// </summary>
        private const string WEAPON_PREFAB_PATH = "Prefab/Weapon/{0}/";
        /// <summary>
        /// Heights the info panels have with no description text. UpdateAllyInfoHeight adds the
        /// measured text height to each.
        /// </summary>
        private const float BASE_ALLY_INFO_HEIGHT = 305f;
        private const float BASE_INFO_HEIGHT = 42f;
        private const int EXP_FORMAT_TEXT = 90606;
        private const int CHAR_PURCHASE_CONFIRM_TEXT = 90610;
        private const int CHAR_USING_TEXT = 90600;

        /// <summary>
        /// Builds everything one time only, guarded by null checks, so it can run on every OnEnable
        /// without duplicating icons. The ally grid must exist before RefreshAllyIconStatus, which
        /// runs on each enable so unlocks made elsewhere show up.
        /// </summary>
        private void Init()
        {
            if (topInfoUI == null)
            {
                // Adds the shared top bar, stretched over TopAreaParent and set to back-button
                // mode, which forwards to OnBackButton.
                GameObject gobj = Instantiate(UIService.LoadUI(UIService.UIType.TopInfoUI));
                gobj.transform.SetParent(TopAreaParent, false);
                UIUtils.StretchUIGobj(gobj);
                topInfoUI = gobj.GetComponent<TopInfoUI>();
                topInfoUI.SetUIType(TopInfoUI.UIType.BackButton);
                topInfoUI.OnBackButtonCallback += OnBackButton;
            }
            if (simpleIconUIPrefab == null)
            {
                simpleIconUIPrefab = UIService.LoadUI(UIService.UIType.SimpleIconUI);
            }
            if (allyIconList == null)
            {
                InitAllyDataArray();
            }
            RefreshAllyIconStatus();
            if (teamMemberIconList == null)
            {
                InitTeamMembers();
            }
            if (modelTexture == null)
            {
                // The preview render target takes the RawImage's pixel size at first enable, with
                // a 16-bit depth buffer. ModelCamera renders into it, and the RawImage displays
                // it.
                modelTexture = new RenderTexture((int)ModelRawImage.rectTransform.rect.width,
                                                 (int)ModelRawImage.rectTransform.rect.height, 16);
                ModelCamera.targetTexture = modelTexture;
                ModelRawImage.texture = modelTexture;
            }
        }

        private void OnEnable()
        {
            Init();
        }

        /// <summary>
        /// Selects the given team member and shows its ally. Init must have run first, because this
        /// reads allyDataArray and both icon lists. The member's ally is expected to appear in
        /// allyDataArray so allyIndex resolves to a valid icon.
        /// </summary>
        public void SetUI(string pTeamMemberID, bool pResetScrollRect = true)
        {
            // Clears leftover swap targets so the new selection starts with no pending Change
            // icons.
            SetChangeToNormal(allyIconList);
            SetChangeToNormal(teamMemberIconList);
            int allyID = MainData.Instance.GetAllyID(pTeamMemberID);
            // Linear search from ally ID to grid position, since the grid follows AllyDataManager
            // order, not IDs.
            allyIndex = -1;
            for (int i = 0; i < allyDataArray.Length; ++i)
            {
                if (allyDataArray[i].ID == allyID)
                {
                    allyIndex = i;
                    break;
                }
            }
            curSimpleIconUI = allyIconList[allyIndex];
            // Setting prev equal to cur means the next tap treats this icon as the last one
            // selected.
            prevSimpleIconUI = curSimpleIconUI;
            UpdateCurSelectAllyIndex(allyIndex);
            if (pResetScrollRect)
            {
                // A value of 1 is the top for a vertical ScrollRect, so both lists scroll back to
                // the start unless prev/next navigation asks to keep the position.
                AllyInfoScrollRect.verticalNormalizedPosition = 1;
                AllyIconScrollRect.verticalNormalizedPosition = 1;
            }
            // Moves this UI to the end of its parent's children so it draws over sibling UIs.
            transform.SetAsLastSibling();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (topInfoUI != null)
            {
                // Detaches from the top bar so it no longer calls back into this destroyed object.
                topInfoUI.OnBackButtonCallback -= OnBackButton;
            }
        }

        /// <summary>
        /// Creates one icon per ally in data order, with the loop index as the icon index.
        /// OnAllyIcon and the selection code rely on that index to reach both allyDataArray and
        /// allyIconList.
        /// </summary>
        private void InitAllyDataArray()
        {
            allyDataArray = AllyDataManager.Instance.ToArray();
            allyIconList = new List<SimpleIconUI>();
            for (int i = 0; i < allyDataArray.Length; ++i)
            {
                AllyData staticAllyData = allyDataArray[i];
                GameObject gobj = Instantiate(simpleIconUIPrefab);
                gobj.transform.SetParent(AllyIconParent, false);
                SimpleIconUI simpleIconUI = gobj.GetComponent<SimpleIconUI>();
                UIService.LoadCharHeadIcon(simpleIconUI.IconImage, staticAllyData.Icon);
                simpleIconUI.OnSimpleIconCallback += OnAllyIcon;
                simpleIconUI.SetID(staticAllyData.ID);
                simpleIconUI.SetIndex(i);
                simpleIconUI.SetUsingText(LocalizationManager.Instance.GetLocalizedString(CHAR_USING_TEXT));
                allyIconList.Add(simpleIconUI);
            }
            // Rows needed for the grid: with 10 allies and a constraint of 4 columns, 10 / 4f =
            // 2.5, which rounds up to 3 rows. The content height is then sized to fit.
            int row = Mathf.CeilToInt(allyDataArray.Length / (float)AllyIconGridLayoutGroup.constraintCount);
            UIService.AdjustScrollRectContentHeight(AllyIconParent, AllyIconGridLayoutGroup, row, 0);
            AllyIconScrollRect.verticalNormalizedPosition = 1;
        }

        private static int SortByID(AllyData x, AllyData y)
        {
            if (x.ID < y.ID)
            {
                return -1;
            }
            if (x.ID > y.ID)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Sets each icon's state from save data: locked allies get IsLock, unlocked allies in use
        /// get IsUsing, and the rest get Normal. Only Normal icons can later become swap targets.
        /// </summary>
        private void RefreshAllyIconStatus()
        {
            for (int i = 0; i < allyIconList.Count; ++i)
            {
                SimpleIconUI simpleIconUI = allyIconList[i];
                if (MainData.Instance.IsAllyUnlockd(simpleIconUI.ID))
                {
                    if (MainData.Instance.IsUsingAlly(simpleIconUI.ID))
                    {
                        simpleIconUI.SetUIType(SimpleIconUI.UIType.IsUsing);
                    }
                    else
                    {
                        simpleIconUI.SetUIType(SimpleIconUI.UIType.Normal);
                    }
                }
                else
                {
                    simpleIconUI.SetUIType(SimpleIconUI.UIType.IsLock);
                }
            }
        }

        /// <summary>
        /// Handles a tap in the ally grid. If the icon is a Change target, the selected team slot
        /// is replaced by this ally; otherwise the tap is a plain selection.
        /// </summary>
        private void OnAllyIcon(int pIndex, int pAllyID)
        {
            curSimpleIconUI = allyIconList[pIndex];
            // An ally icon is in Change state only after a team member was selected, so
            // prevSimpleIconUI is that member's icon and its Index is the slot to replace.
            if (curSimpleIconUI.CurUIType == SimpleIconUI.UIType.Change)
            {
                AudioController.Instance.PlaySound(SoundType.character_exchange_01.ToString());
                AllyData newStaticAllyData = allyDataArray[pIndex];
                string newTeamMemberDataID = MainData.Instance.GetTeamMemberDataIDByAllyID(newStaticAllyData.ID);
                teamMemberIndex = prevSimpleIconUI.Index;
                // Sends a copy with one slot replaced. For a formation of a, b, c and slot 1
                // replaced by x, the request carries a, x, c while teamMemberIDArray stays a, b, c
                // until the server confirms.
                string[] newTeamMemberIDArray = new string[teamMemberIDArray.Length];
                Array.Copy(teamMemberIDArray, newTeamMemberIDArray, teamMemberIDArray.Length);
                newTeamMemberIDArray[teamMemberIndex] = newTeamMemberDataID;
                SendUpdateTeamMemberRequest(newTeamMemberIDArray, () =>
               {
                   // Runs only on a true server result. It updates the slot, saved formation,
                   // in-use marks, the slot's icon and ID, then reselects the new ally in the
                   // details panel and preview.
                   SetChangeToNormal(allyIconList);
                   teamMemberIDArray[teamMemberIndex] = newTeamMemberDataID;
                   MainData.Instance.UpdateFormation(teamMemberIDArray);
                   UpdateCurrentUsing();
                   UIService.LoadCharHeadIcon(teamMemberIconList[teamMemberIndex].IconImage, newStaticAllyData.Icon);
                   teamMemberIconList[teamMemberIndex].SetID(newStaticAllyData.ID);
                   UpdateSelectMark(SelectMarkType.Ally, true, pIndex);
                   UpdateMidAllyInfo(newStaticAllyData);
                   LoadCharModel(newStaticAllyData.ID);
               });
            }
            else
            {
                SetChangeToNormal(allyIconList);
                SetChangeToNormal(teamMemberIconList);
                UpdateCurSelectAllyIndex(pIndex);
            }
            // Recorded after either branch so the next tap can pair with this icon.
            prevSimpleIconUI = curSimpleIconUI;
        }

        /// <summary>
        /// Updates In Use marks after a swap and touches only unlocked allies, so locked icons keep
        /// IsLock. Because it sets Normal on all other unlocked icons, it also clears any remaining
        /// Change state on them.
        /// </summary>
        private void UpdateCurrentUsing()
        {
            for (int i = 0; i < allyDataArray.Length; ++i)
            {
                AllyData staticAllyData = allyDataArray[i];
                if (MainData.Instance.IsAllyUnlockd(staticAllyData.ID))
                {
                    if (MainData.Instance.IsUsingAlly(staticAllyData.ID))
                    {
                        allyIconList[i].SetUIType(SimpleIconUI.UIType.IsUsing);
                    }
                    else
                    {
                        allyIconList[i].SetUIType(SimpleIconUI.UIType.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the ally at grid position pIndex: moves both selection marks, fills the details
        /// panel, loads the model and sets the buy or armory controls.
        /// </summary>
        private void UpdateCurSelectAllyIndex(int pIndex)
        {
            if (FirstEnterSoundType)
                AudioController.Instance.PlayDefaultClick();
            else
                FirstEnterSoundType = true;

            AllyData staticAllyData = allyDataArray[pIndex];
            UpdateSelectMark(SelectMarkType.Ally, true, pIndex);
            // Hides the team mark first; it is shown again only if this ally is in a slot. For an
            // ally not on the team the mark stays hidden.
            UpdateSelectMark(SelectMarkType.TeamMember, false);
            for (int m = 0; m < teamMemberIconList.Count; ++m)
            {
                if (teamMemberIconList[m].ID == allyIconList[pIndex].ID)
                {
                    UpdateSelectMark(SelectMarkType.TeamMember, true, m);
                    break;
                }
            }
            UpdateMidAllyInfo(staticAllyData);
            LoadCharModel(staticAllyData.ID);
            // Locked allies show their price instead of the armory button; PriceType is cast to
            // ResourceType to pick the currency icon.
            if (curSimpleIconUI.CurUIType == SimpleIconUI.UIType.IsLock)
            {
                ArmoryButton.SetActive(false);
                UIService.LoadResourceIcon(CurrencyImage, (ResourceType)staticAllyData.PriceType);
                PriceText.text = staticAllyData.Price.ToString();
            }
            else
            {
                ArmoryButton.SetActive(true);
            }

            // Only an unlocked ally not on the team is Normal, so only such an ally turns the
            // Normal team slots into Change targets for a swap.
            if (curSimpleIconUI.CurUIType == SimpleIconUI.UIType.Normal)
            {
                SetNormalToChange(teamMemberIconList);
            }
        }

        /// <summary>
        /// Fills the middle panel from static character data plus saved rank, experience and max
        /// HP. It keeps the three skill records for OnSkillIcon, then starts the coroutine that
        /// resizes the panel for the description.
        /// </summary>
        private void UpdateMidAllyInfo(AllyData pStaticAllyData)
        {
            CharData staticCharData = CharDataManager.Instance.Find(pStaticAllyData.CharID);
            staticSkill1Data = SkillDataManager.Instance.Find(staticCharData.ActiveSkill1);
            staticSkill2Data = SkillDataManager.Instance.Find(staticCharData.ActiveSkill2);
            staticSkill3Data = SkillDataManager.Instance.Find(staticCharData.ActiveSkill3);

            int rank = MainData.Instance.GetRank(pStaticAllyData.ID);
            RankData staticRankData = RankDataManager.Instance.Find(rank);
            UIService.LoadRankIcon(RankImage, staticRankData.Icon);
            AllyNameText.text = LocalizationManager.Instance.GetLocalizedString(pStaticAllyData.Name);
            int exp = MainData.Instance.GetAllyExp(pStaticAllyData.ID);
            // Experience is shown as current over the maximum that AllyService gives for this
            // experience value, using the localized format string.
            int maxExp = AllyService.GetMaxExp(exp);
            ExpText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(EXP_FORMAT_TEXT), exp, maxExp);
            HPText.text = MainData.Instance.GetMaxHP(pStaticAllyData.ID).ToString();
            RunSpdText.text = staticCharData.RunSpd.ToString();

            UIService.LoadSkillIcon(Skill1Image, staticSkill1Data.Icon);
            UIService.LoadSkillIcon(Skill2Image, staticSkill2Data.Icon);
            UIService.LoadSkillIcon(Skill3Image, staticSkill3Data.Icon);

            InfoText.text = LocalizationManager.Instance.GetLocalizedString(pStaticAllyData.Info);
            StartCoroutine(UpdateAllyInfoHeight());
        }

        /// <summary>
        /// Waits until the end of the frame so layout has sized InfoText for its new content, then
        /// grows both panels. With a 120-unit text, InfoTrans becomes 42 + 120 = 162 and
        /// AllyInfoTrans becomes 305 + 120 = 425.
        /// </summary>
        private IEnumerator UpdateAllyInfoHeight()
        {
            yield return new WaitForEndOfFrame();
            float infoTextHeight = InfoText.rectTransform.sizeDelta.y;
            InfoTrans.sizeDelta = new Vector2(InfoTrans.sizeDelta.x, BASE_INFO_HEIGHT + infoTextHeight);
            AllyInfoTrans.sizeDelta = new Vector2(AllyInfoTrans.sizeDelta.x, BASE_ALLY_INFO_HEIGHT + infoTextHeight);
        }

        /// <summary>
        /// Creates one icon per formation slot, with the slot number as the icon index. Team icons
        /// start as Normal and are never set to IsUsing or IsLock here.
        /// </summary>
        private void InitTeamMembers()
        {
            teamMemberIDArray = MainData.Instance.Formation;
            teamMemberIconList = new List<SimpleIconUI>();
            for (int i = 0; i < teamMemberIDArray.Length; ++i)
            {
                int allyID = MainData.Instance.GetAllyID(teamMemberIDArray[i]);
                AllyData staticAllyData = AllyDataManager.Instance.Find(allyID);
                GameObject gobj = Instantiate(simpleIconUIPrefab);
                gobj.transform.SetParent(TeamMemberIconParent, false);
                SimpleIconUI simpleIconUI = gobj.GetComponent<SimpleIconUI>();
                UIService.LoadCharHeadIcon(simpleIconUI.IconImage, staticAllyData.Icon);
                simpleIconUI.OnSimpleIconCallback += OnTeamMemberIcon;
                simpleIconUI.SetID(staticAllyData.ID);
                simpleIconUI.SetIndex(i);
                simpleIconUI.SetUsingText(LocalizationManager.Instance.GetLocalizedString(CHAR_USING_TEXT));
                simpleIconUI.SetUIType(SimpleIconUI.UIType.Normal);
                teamMemberIconList.Add(simpleIconUI);
            }
        }

        /// <summary>
        /// Handles a tap on a team slot. If the slot is a Change target, the previously selected
        /// ally fills this slot; otherwise the tap selects the member.
        /// </summary>
        private void OnTeamMemberIcon(int pIndex, int pAllyID)
        {
            curSimpleIconUI = teamMemberIconList[pIndex];
            if (curSimpleIconUI.CurUIType == SimpleIconUI.UIType.Change)
            {
                AudioController.Instance.PlaySound(SoundType.character_exchange_01.ToString());
                // A team slot is in Change state only after an unlocked, unused ally was tapped,
                // so prevSimpleIconUI carries that ally's ID.
                AllyData newStaticAllyData = AllyDataManager.Instance.Find(prevSimpleIconUI.ID);
                string newTeamMemberDataID = MainData.Instance.GetTeamMemberDataIDByAllyID(newStaticAllyData.ID);
                teamMemberIndex = pIndex;
                string[] newTeamMemberIDArray = new string[teamMemberIDArray.Length];
                Array.Copy(teamMemberIDArray, newTeamMemberIDArray, teamMemberIDArray.Length);
                newTeamMemberIDArray[teamMemberIndex] = newTeamMemberDataID;
                SendUpdateTeamMemberRequest(newTeamMemberIDArray, () =>
                {
                    // Applied only after the server accepts. Unlike the ally-side swap, this keeps
                    // the details panel and model on their current ally and only moves the team
                    // mark to the updated slot.
                    SetChangeToNormal(teamMemberIconList);
                    teamMemberIDArray[teamMemberIndex] = newTeamMemberDataID;
                    MainData.Instance.UpdateFormation(teamMemberIDArray);
                    UpdateCurrentUsing();
                    SimpleIconUI teamMemberIconUI = teamMemberIconList[teamMemberIndex];
                    UIService.LoadCharHeadIcon(teamMemberIconUI.IconImage, newStaticAllyData.Icon);
                    teamMemberIconUI.SetID(newStaticAllyData.ID);
                    UpdateSelectMark(SelectMarkType.TeamMember, true, teamMemberIndex);
                });
            }
            else
            {
                SetChangeToNormal(allyIconList);
                SetChangeToNormal(teamMemberIconList);
                UpdateCurSelectTeamMemberIndex(pIndex);
            }
            prevSimpleIconUI = curSimpleIconUI;
        }

        /// <summary>
        /// Shows the member in slot pIndex, marks its ally in the grid, and turns Normal ally icons
        /// into Change targets. Allies in use or locked are skipped, so only free unlocked allies
        /// can be swapped in.
        /// </summary>
        private void UpdateCurSelectTeamMemberIndex(int pIndex)
        {
            AudioController.Instance.PlayDefaultClick();
            int allyID = MainData.Instance.GetAllyID(MainData.Instance.Formation[pIndex]);
            AllyData staticAllyData = AllyDataManager.Instance.Find(allyID);
            UpdateSelectMark(SelectMarkType.TeamMember, true, pIndex);
            for (int i = 0; i < allyIconList.Count; ++i)
            {
                if (allyIconList[i].ID == teamMemberIconList[pIndex].ID)
                {
                    UpdateSelectMark(SelectMarkType.Ally, true, i);
                    break;
                }
            }
            UpdateMidAllyInfo(staticAllyData);
            LoadCharModel(staticAllyData.ID);
            // Team members are owned allies, so the armory button is always shown here.
            ArmoryButton.SetActive(true);
            if (curSimpleIconUI.CurUIType == SimpleIconUI.UIType.Normal)
            {
                SetNormalToChange(allyIconList);
            }
        }

        /// <summary>
        /// Shows or hides the selection mark for one list. A visible mark needs a valid pIndex, and
        /// it is reparented under that icon so it sits on and moves with it.
        /// </summary>
        private void UpdateSelectMark(SelectMarkType pType, bool pIsVisible, int pIndex = -1)
        {
            RectTransform markTrans = null;
            List<SimpleIconUI> simpleIconList = null;
            switch (pType)
            {
                case SelectMarkType.Ally:
                    markTrans = AllySelectMark;
                    simpleIconList = allyIconList;
                    break;
                case SelectMarkType.TeamMember:
                    markTrans = TeamMemberSelectMark;
                    simpleIconList = teamMemberIconList;
                    break;
            }
            markTrans.gameObject.SetActive(pIsVisible);
            if (!pIsVisible)
            {
                return;
            }
            SimpleIconUI simpleIconUI = simpleIconList[pIndex];
            markTrans.SetParent(simpleIconUI.transform, false);
        }

        /// <summary>
        /// Turns only Normal icons into swap targets; IsUsing and IsLock icons keep their state.
        /// </summary>
        private void SetNormalToChange(List<SimpleIconUI> pSimpleIconList)
        {
            for (int i = 0; i < pSimpleIconList.Count; ++i)
            {
                if (pSimpleIconList[i].CurUIType == SimpleIconUI.UIType.Normal)
                {
                    pSimpleIconList[i].SetUIType(SimpleIconUI.UIType.Change);
                }
            }
        }

        /// <summary>
        /// Reverts only Change icons, leaving other states as they are.
        /// </summary>
        private void SetChangeToNormal(List<SimpleIconUI> pSimpleIconList)
        {
            for (int i = 0; i < pSimpleIconList.Count; ++i)
            {
                if (pSimpleIconList[i].CurUIType == SimpleIconUI.UIType.Change)
                {
                    pSimpleIconList[i].SetUIType(SimpleIconUI.UIType.Normal);
                }
            }
        }

        /// <summary>
        /// Shows the loading overlay, posts the proposed formation with the user data, and hides
        /// the overlay when a response arrives. The success action runs only when Result is true; a
        /// false result is logged and local state stays as it was.
        /// </summary>
        private void SendUpdateTeamMemberRequest(string[] pNewTeamMemberIDArray, Action pOnSuccessCallback)
        {
            UIService.ShowLoadingUI();
            FormationRequestDTO formationRequest =
                new FormationRequestDTO(MainData.Instance.UserData, pNewTeamMemberIDArray);
            MonoBehaviorSingleton<HTTPHandler>.Instance.SendThenReceive<BoolResponseDTO>(formationRequest,
            (BoolResponseDTO pFormationResponse) =>
            {
                UIService.HideLoadingUI();
                if (pFormationResponse.Result)
                {
                    if (pOnSuccessCallback != null)
                    {
                        pOnSuccessCallback();
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Formation Update Result: {0}", pFormationResponse.Result));
                }
            });
        }

        /// <summary>
        /// Shows the character model for an ally. If the model is already cached it swaps in right
        /// away; otherwise it loads asynchronously and caches it. The previous model is
        /// deactivated, not destroyed, so it can be reused.
        /// </summary>
        private void LoadCharModel(int pAllyID)
        {
            AllyData staticAllyData = AllyDataManager.Instance.Find(pAllyID);
            CharData staticCharData = CharDataManager.Instance.Find(staticAllyData.CharID);
            // A repeat request for a model already loading is ignored, so only one load per name
            // is in flight.
            if (curLoadingCharModelName == staticCharData.ModelName)
            {
                return;
            }
            if (CharService.modelCacheDict.ContainsKey(staticCharData.ModelName))
            {
                // Clearing the pending name makes any older async load ignore itself when it
                // finishes.
                curLoadingCharModelName = null;
                if (charModelGobj != null)
                {
                    charModelGobj.SetActive(false);
                }
                charModelGobj = CharService.modelCacheDict[staticCharData.ModelName];
                charModelGobj.SetActive(true);
                InitCharModel(pAllyID, staticCharData);
            }
            else
            {
                curLoadingCharModelName = staticCharData.ModelName;
                CharacterCreator.LoadModelPrefabAsync(staticCharData.ModelName, (string pName, UnityEngine.Object pObj) =>
                {
                    // Another model was requested after this load started, so this result is
                    // dropped.
                    if (curLoadingCharModelName != pName)
                    {
                        return;
                    }
                    curLoadingCharModelName = null;
                    if (charModelGobj != null)
                    {
                        charModelGobj.SetActive(false);
                    }
                    charModelGobj = Instantiate(pObj) as GameObject;
                    // Moves the new model onto the UI Model layer so the preview camera can render
                    // it.
                    charModelGobj.SetLayerRecursively(LayerMask.NameToLayer("UI Model"));
                    CharService.modelCacheDict[staticCharData.ModelName] = charModelGobj;
                    InitCharModel(pAllyID, staticCharData);
                });
            }
        }

        /// <summary>
        /// Resets rotation left by drags, parents the model under the preview anchor, caches its
        /// Animator, and then loads the member's equipped weapon.
        /// </summary>
        private void InitCharModel(int pAllyID, CharData pStaticCharData)
        {
            charModelGobj.transform.rotation = Quaternion.identity;
            charModelGobj.transform.SetParent(ModelParent, false);
            charAnimator = charModelGobj.GetComponentInChildren<Animator>();
            // Load & set right hands weapon
            string teamMemberDataID = MainData.Instance.GetTeamMemberDataIDByAllyID(pAllyID);
            int curWeaponID = MainData.Instance.GetCurWeaponID(teamMemberDataID);
            // A value of -1 means the member has no weapon recorded, so the character's default
            // weapon is used.
            if (curWeaponID == -1)
            {
                curWeaponID = pStaticCharData.WeaponID; // No bought any weapon, equip default weapon
            }
            LoadWeaponModel(curWeaponID);
        }

        /// <summary>
        /// Works like LoadCharModel but for the weapon prefab from Resources. It uses the same
        /// shared cache, keyed by the weapon's model name, and its own in-flight name guard.
        /// </summary>
        private void LoadWeaponModel(int pWeaponID)
        {
            WeaponData staticWeaponData = WeaponDataManager.Instance.Find(pWeaponID);
            string weaponPathPrefix = string.Format(WEAPON_PREFAB_PATH, staticWeaponData.ModelName);
            if (curLoadingWeaponModelName == staticWeaponData.ModelName)
            {
                return;
            }
            if (CharService.modelCacheDict.ContainsKey(staticWeaponData.ModelName))
            {
                curLoadingWeaponModelName = null;
                if (weaponModelGobj != null)
                {
                    weaponModelGobj.SetActive(false);
                }
                weaponModelGobj = CharService.modelCacheDict[staticWeaponData.ModelName];
                weaponModelGobj.SetActive(true);
                InitWeaponModel(staticWeaponData);
            }
            else
            {
                curLoadingWeaponModelName = staticWeaponData.ModelName;
                ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES,
                                        weaponPathPrefix,
                                        staticWeaponData.ModelName,
                                        (string pName, UnityEngine.Object pObj) =>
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
                    CharService.modelCacheDict[staticWeaponData.ModelName] = weaponModelGobj;
                    InitWeaponModel(staticWeaponData);
                });
            }
        }

        /// <summary>
        /// Attaches the weapon to the character's right-hand anchor, so charModelGobj must carry a
        /// CharacterStateController. It also switches the animator to the weapon's action type so
        /// the pose matches the weapon.
        /// </summary>
        private void InitWeaponModel(WeaponData pStaticWeaponData)
        {
            CharacterStateController charController = charModelGobj.GetComponent<CharacterStateController>();
            weaponModelGobj.transform.rotation = new Quaternion();
            weaponModelGobj.transform.SetParent(charController.RightWeaponAnchor, false);
            CharService.UpdateAnimatorActionType(charAnimator, pStaticWeaponData.ActionType);
        }

        /// <summary>
        /// Hides the preview models before leaving, because they are kept alive in the shared cache
        /// instead of being destroyed.
        /// </summary>
        private void OnBackButton()
        {
            if (charModelGobj != null)
            {
                charModelGobj.SetActive(false);
            }
            if (weaponModelGobj != null)
            {
                weaponModelGobj.SetActive(false);
            }
            if (OnBackButtonCallback != null)
            {
                OnBackButtonCallback();
            }
        }

        /// <summary>
        /// Turns the model about the world up axis by the horizontal drag delta, in degrees; a
        /// 10-pixel drag to the right turns it by -10 degrees.
        /// </summary>
        public void OnDragModelImage(BaseEventData pData)
        {
            if (charModelGobj == null)
            {
                return;
            }
            PointerEventData eventData = pData as PointerEventData;
            charModelGobj.transform.Rotate(Vector3.up, -eventData.delta.x);
        }

        /// <summary>
        /// Asks for confirmation with the localized prompt formatted with the ally's name. Only OK
        /// reaches the purchase callback; Cancel only plays a sound.
        /// </summary>
        public void OnBuyButton()
        {
            AudioController.Instance.PlayDefaultClick();
            AllyData staticAllyData = AllyDataManager.Instance.Find(curSimpleIconUI.ID);
            string text = LocalizationManager.Instance.GetLocalizedString(CHAR_PURCHASE_CONFIRM_TEXT);
            string charName = LocalizationManager.Instance.GetLocalizedString(staticAllyData.Name);
            text = string.Format(text, charName);
            UIService.ShowConfirmUI(ConfirmUI.UIType.TwoBtn, text, null,
            (object pObj) =>
            {
                // OK
                CallBuyButtonCallback();
            },
            (object pObj) =>
            {
                // Cancel
                AudioController.Instance.PlayDefaultCancel();
            });
        }

        private void CallBuyButtonCallback()
        {
            if (OnBuyButtonCallback != null)
            {
                // The completion action unlocks the icon in place as Normal and shows the armory
                // button. It refers to curSimpleIconUI as it is when the action runs.
                OnBuyButtonCallback(curSimpleIconUI.ID, () =>
                {
                    curSimpleIconUI.SetUIType(SimpleIconUI.UIType.Normal);
                    ArmoryButton.SetActive(true);
                });
            }
        }

        /// <summary>
        /// Sends the selected ally's team member data ID to the armory handler and does nothing,
        /// sound included, when no handler is set.
        /// </summary>
        public void OnArmoryButton()
        {
            if (OnArmoryButtonCallback != null)
            {
                AudioController.Instance.PlayDefaultClick();
                string teamMemberDataID = MainData.Instance.GetTeamMemberDataIDByAllyID(curSimpleIconUI.ID);
                OnArmoryButtonCallback(teamMemberDataID);
            }
        }

        /// <summary>
        /// Steps to the previous team member in MainData's order without resetting scroll
        /// positions. Clearing FirstEnterSoundType stops SetUI from playing a second click.
        /// </summary>
        public void OnPrevAllyButton()
        {
            AudioController.Instance.PlayDefaultClick();
            FirstEnterSoundType = false;
            string teamMemberDataID = MainData.Instance.GetTeamMemberDataIDByAllyID(curSimpleIconUI.ID);
            ClientTeamMemberData prevClientTeamMemberData = MainData.Instance.GetPrevClientTeamMemberData(teamMemberDataID);
            SetUI(prevClientTeamMemberData.TeamMemberData.Id, false);
        }

        /// <summary>
        /// Same as OnPrevAllyButton, but steps to the next member.
        /// </summary>
        public void OnNextAllyButton()
        {
            AudioController.Instance.PlayDefaultClick();
            FirstEnterSoundType = false;
            string teamMemberDataID = MainData.Instance.GetTeamMemberDataIDByAllyID(curSimpleIconUI.ID);
            ClientTeamMemberData nextClientTeamMemberData = MainData.Instance.GetNextClientTeamMemberData(teamMemberDataID);
            SetUI(nextClientTeamMemberData.TeamMemberData.Id, false);
        }

        /// <summary>
        /// Opens a tip for skill slot 0, 1 or 2 of the ally shown. Any other index leaves both text
        /// IDs at 0.
        /// </summary>
        public void OnSkillIcon(int pIndex)
        {
            int nameTextIndex = 0;
            int descTextIndex = 0;
            if (pIndex == 0)
            {
                nameTextIndex = staticSkill1Data.Name;
                descTextIndex = staticSkill1Data.Description;
            }
            else if (pIndex == 1)
            {
                nameTextIndex = staticSkill2Data.Name;
                descTextIndex = staticSkill2Data.Description;
            }
            else if (pIndex == 2)
            {
                nameTextIndex = staticSkill3Data.Name;
                descTextIndex = staticSkill3Data.Description;
            }
            UIService.ShowTipsUI(nameTextIndex, descTextIndex, null);
        }

        private enum FocusTarget
        {
            RightPanel,
            MidPanel
        }

        private enum SelectMarkType
        {
            Ally,
            TeamMember
        }
    }
}
