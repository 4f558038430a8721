/*
 * Builds the list of stage cards for one battlefield and turns card clicks into stage IDs for the
 * owner. SetBattlefieldID loads the battlefield's static data and calls ShowStagePage.
 * ShowStagePage destroys the old cards, picks the ID array for the player's camp, creates one
 * StageItemUI per ID, and locks each card unless its LastStory stage is completed. curStageIDArray
 * and stageItemList are filled in the same loop, so a card's position in the list is the index of
 * its stage ID, and OnStageItem depends on that pairing. Awake must run before any page is shown,
 * because it creates the list and loads the card prefab.
 */
using DG.Tweening;
using Gunplay;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.Game;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class BattlefieldUI : BaseUI, IJoystickController
    {
        private const int BATTLEFIELD_BUFF_TIMELEFT_TEXT = 90845;
        private const int TASK_PROGRESS_TEXT_TEMPLATE = 90815;
        private const int TASK_TITLE_DEFAULT_TEXT = 90814;
        private const int PURCHASE_CONFIRM_TEXT = 90847;
        public const string PREFAB_NAME = "WorldWar/BattlefieldUI";
        private const int STAGE_TYPE_AMOUNT = 3;

        [SerializeField]
        private ScrollRect stageItemListScrollRect;
        [SerializeField]
        private RectTransform stageItemParent;
        [SerializeField]
        private RisingText BattlefieldText;

        public System.Action OnBackButtonCallback;
        public Action<int, string> OnStageItemCallback;

        private GameObject stageItemPrefab;
        private BattlefieldData staticBattlefieldData;
        private int curBtnIndex;
        private int[] curStageIDArray;
        /// <summary>
        /// Cards currently shown, in the same order as curStageIDArray; the GameObjects are kept so
        /// ClearStageItems can unsubscribe and destroy them.
        /// </summary>
        private List<GameObject> stageItemList;

        protected override void Awake()
        {
            base.Awake();

            stageItemList = new List<GameObject>();
            stageItemPrefab = UIService.LoadUI(UIService.UIType.StageItemUI);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private int SortByGoodsID(BattlefieldGoodsData x, BattlefieldGoodsData y)
        {
            // Culture-sensitive comparison of goods IDs, shaped as a Comparison delegate for
            // List.Sort.
            return string.Compare(x.ID, y.ID);
        }

        public void SetBattlefieldID(string pWarID, string pBattlefieldID)
        {
            BattlefieldText.text = LocalizationManager.Instance.GetLocalizedString(
                BattlefieldDataManager.Instance.Find(pBattlefieldID).Name);
            staticBattlefieldData = BattlefieldDataManager.Instance.Find(pBattlefieldID);
            // Index 0 maps to StageListType.Attack, the only type for which GetStageIDArray
            // returns an array.
            curBtnIndex = 0;
            ShowStagePage();
        }

        private void ClearStageItems()
        {
            for (int i = 0; i < stageItemList.Count; i++)
            {
                StageItemUI stageItemUI = stageItemList[i].GetComponent<StageItemUI>();
                // Unsubscribe before destroying, so no handler stays attached to a card that is
                // being removed.
                stageItemUI.OnStageItemCallback -= OnStageItem;

                Destroy(stageItemList[i]);
            }

            stageItemList.Clear();
        }

        private void ShowStagePage()
        {
            ClearStageItems();

            RectTransform tf = stageItemListScrollRect.transform as RectTransform;
            curStageIDArray = GetStageIDArray();
            for (int i = 0; i < curStageIDArray.Length; i++)
            {
                StageData stageData = StageDataManager.Instance.Find(curStageIDArray[i]);

                GameObject stageItemObj = GameObject.Instantiate(stageItemPrefab);
                stageItemObj.transform.SetParent(stageItemParent, false);

                StageItemUI stageItemUI = stageItemObj.GetComponent<StageItemUI>();
                stageItemUI.OnStageItemCallback += OnStageItem;
                stageItemUI.SetStageData(stageData);
                // A stage can be entered once the stage named by its LastStory is completed; until
                // then the card shows the lock image instead of the enter button.
                stageItemUI.SetCanEnterStage(MainData.Instance.IsStageCompleted(stageData.LastStory));

                stageItemList.Add(stageItemObj);
            }

            GridLayoutGroup gridLayoutGroup = stageItemParent.GetComponent<GridLayoutGroup>();
            // Resizes the scroll content from the card count and the grid layout, so every card
            // can be scrolled into view.
            UIService.AdjustScrollRectContentHeight(stageItemParent.transform as RectTransform,
                gridLayoutGroup, stageItemList.Count, 0);

            // 1 is the top of a vertical ScrollRect, so each rebuild starts at the first card.
            stageItemListScrollRect.verticalNormalizedPosition = 1;
        }

        private int[] GetStageIDArray()
        {
            int[] stageIDArray = null;
            // curBtnIndex is cast straight to the enum, so its values follow the enum order: 0
            // Attack, 1 Interfere, 2 Supply.
            StageListType type = (StageListType)curBtnIndex;
            WorldWarCamp camp = MainData.Instance.PlayerJoinedCamp;
            if (type == StageListType.Attack)
            {
                // Any camp other than CAMP_BLUE falls to the second branch and gets
                // Camp1AttackStages; for Interfere and Supply the array stays null.
                if (camp == WorldWarCamp.CAMP_BLUE)
                {
                    stageIDArray = staticBattlefieldData.Camp0AttackStages;
                }
                else if (type == StageListType.Attack)
                {
                    stageIDArray = staticBattlefieldData.Camp1AttackStages;
                }
            }

            return stageIDArray;
        }

        private void OnStageItem(GameObject pStageItem)
        {
            // IndexOf finds the clicked card's position, which equals its stage's index in
            // curStageIDArray because both were filled in the same loop.
            int index = stageItemList.IndexOf(pStageItem);
            int id = curStageIDArray[index];
            // A stage of the attack list has no camp task, so its camp task ID is passed on empty.
            string campTaskID = string.Empty;

            if (OnStageItemCallback != null)
            {
                OnStageItemCallback(id, campTaskID);
            }
        }

        public void OnBackButton()
        {
            if (OnBackButtonCallback != null)
            {
                // The cancel sound plays only when a listener is attached.
                AudioController.Instance.PlayDefaultCancel();
                OnBackButtonCallback();
            }
        }

        public void DebugUnlockAllStage()
        {
            for (int i = 0; i < stageItemList.Count; i++)
            {
                // Only changes what the cards show and their CanEnterStage flag; no completion
                // data is touched.
                stageItemList[i].GetComponent<StageItemUI>().SetCanEnterStage(true);
            }
        }

        private enum StageListType
        {
            Attack,
            Interfere,
            Supply
        }
    }
}
