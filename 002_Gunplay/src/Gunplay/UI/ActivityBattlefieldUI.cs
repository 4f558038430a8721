/*
 * Shows one activity battlefield: a countdown to a deadline and a scrollable grid of stage items
 * built from static stage data. A caller sets the battlefield ID, which looks up the
 * ActivityStageData and rebuilds the item list. Separately, the caller sets the deadline, and
 * Update then refreshes the countdown text every frame until it reaches zero. A click on an item
 * comes back through OnStageItem, which maps the clicked GameObject to its stage ID by list
 * position and passes that ID to OnStageItemCallback. Awake must run before SetBattlefieldID,
 * because it creates the item list and loads the item prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CynoFen;
using EvtaRio.Library;
using System;
using Gunplay.Data;
using Gunplay.DataTransferObject;

namespace Gunplay.UI
{
    public class ActivityBattlefieldUI : BaseUI
    {
        /// <summary>
        /// Localization string IDs looked up through LocalizationManager; the first labels the
        /// countdown.
        /// </summary>
        private const int TIMELEFT_TEXT = 90811;
		private const int PROGRESS_TEXT = 90815;

        public const string PREFAB_NAME = "WorldWar/ActivityBattlefieldUI";
        [SerializeField]
        private RisingText timeLeftText;
        [SerializeField]
        private RisingText descText;
        [SerializeField]
        private ScrollRect activityStageItemListScrollRect;
        [SerializeField]
        private RectTransform activityStageItemParent;
        [SerializeField]
        public Action<int> OnStageItemCallback;
        public Action OnCloseButtonCallback;

        private GameObject activityStageItemPrefab;
        private ActivityStageData staticBattlefieldData;
        /// <summary>
        /// Spawned item objects, kept in the same order as staticBattlefieldData.Stages, so an
        /// index into one is an index into the other; OnStageItem relies on this.
        /// </summary>
        private List<GameObject> activityStageItemGobjList;
        private DateTime timeUpDateTime;
        private TimeSpan timeLeftSpan;
        /// <summary>
        /// Set by SetTimeUp and cleared once the deadline has passed; Update polls only while it is
        /// true.
        /// </summary>
        private bool isCountingDown;

        protected override void Awake()
        {
            base.Awake();
            activityStageItemGobjList = new List<GameObject>();
            activityStageItemPrefab = UIService.LoadUI(UIService.UIType.ActivityStageItemUI);
        }

        public void SetBattlefieldID(string pBattlefieldID)
        {
			// ShowStagePage reads Description and Stages from this result, so the ID must match an
			// entry in the static data.
			staticBattlefieldData = StaticBase<string, ActivityStageData, ActivityStageDataManger>.Instance.Find(pBattlefieldID);
			ShowStagePage();
        }

        public void SetTimeUp(DateTime pTimeUpDateTime)
        {
            timeUpDateTime = pTimeUpDateTime;
            isCountingDown = true;
            // Draws the text at once, so the label is correct before the first Update tick.
            UpdateTimeLeftText();
        }

        private void UpdateTimeLeftText()
        {
            timeLeftSpan = TimeUtility.CalculateClientTimeLeft(timeUpDateTime);
            // A deadline in the past gives a negative span; it is clamped to zero and polling
            // stops, so the text settles at 00:00:00.
            if (timeLeftSpan.Ticks < 0)
            {
                Debug.Log("Time's up!!");
                isCountingDown = false;
                timeLeftSpan = TimeSpan.Zero;
            }
            // Days are folded into the hours field, so 1 day 2 h 3 min 4 s shows as 26:03:04; the
            // numbers are drawn in red with rich-text tags.
            string formatText = string.Format("{0} : <color=#FF0000>{1:00}:{2:00}:{3:00}</color>", LocalizationManager.Instance.GetLocalizedString(TIMELEFT_TEXT), timeLeftSpan.Days * 24 + timeLeftSpan.Hours, timeLeftSpan.Minutes, timeLeftSpan.Seconds);
            timeLeftText.text = formatText;
        }
        
        private void ClearActivityStageItems()
        {
            for (int i = 0; i < activityStageItemGobjList.Count; i++)
            {
                StageItemUI item = activityStageItemGobjList[i].GetComponent<StageItemUI>();
                // Unhooking before Destroy leaves no handler from this UI attached to an item that
                // is going away.
                item.OnStageItemCallback -= OnStageItem;
                Destroy(activityStageItemGobjList[i]);
            }
            activityStageItemGobjList.Clear();
        }

        private void ShowStagePage()
        {
            // Rebuilding from scratch lets SetBattlefieldID be called again without stacking items
            // from an earlier battlefield.
            ClearActivityStageItems();
            descText.text = LocalizationManager.Instance.GetLocalizedString(staticBattlefieldData.Description);
            for (int i = 0; i < staticBattlefieldData.Stages.Length; i++)
            {
				StageData stageData = StaticBase<int, StageData, StageDataManager>.Instance.Find(staticBattlefieldData.Stages[i]);
                GameObject stageItemGobj = GameObject.Instantiate(activityStageItemPrefab);
				// Passing false keeps the prefab's local layout under the grid parent instead of
				// its world position.
				stageItemGobj.transform.SetParent(activityStageItemParent, false);
                StageItemUI stageItem = stageItemGobj.GetComponent<StageItemUI>();
                stageItem.OnStageItemCallback += OnStageItem;
                stageItem.SetStageData(stageData);
                activityStageItemGobjList.Add(stageItemGobj);
            }

            GridLayoutGroup gridLayoutGroup = activityStageItemParent.GetComponent<GridLayoutGroup>();
            // The height is computed as if every item takes its own row of the grid.
            UIService.AdjustScrollRectContentHeight(activityStageItemParent.transform as RectTransform, gridLayoutGroup, activityStageItemGobjList.Count, 0.0f);
            // A value of 1 scrolls back to the top of the list.
            activityStageItemListScrollRect.verticalNormalizedPosition = 1;

        }

        private void OnStageItem(GameObject pStageItem)
        {
            // The object's position in the list is also its position in Stages, which gives the
            // stage ID to report.
            int index = activityStageItemGobjList.IndexOf(pStageItem);
            int stageID = staticBattlefieldData.Stages[index];
            if (OnStageItemCallback != null)
            {
                OnStageItemCallback(stageID);
            }
        }

        private void Update()
        {
            if (isCountingDown)
            {
                UpdateTimeLeftText();
            }
        }

        public void OnCloseButton()
        {
            if (OnCloseButtonCallback != null)
            {
                OnCloseButtonCallback();
            }
        }

    }

}
