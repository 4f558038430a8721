/*
 * Fills the personal task list from task status records. It sorts them, creates one
 * PersonalTaskItemUI per record, derives each row's button state from the received flag and the
 * task's ThresholdValue, and sizes the scroll content. Each rebuild first unsubscribes and
 * destroys the previous rows. Claim clicks from rows are forwarded unchanged through
 * OnReceiveButtonCallback, so the owner performs the claim and decides when to call the success
 * callback.
 */
using Gunplay.DataTransferObject;
using Gunplay.Data;
using Gunplay.Feature;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class PersonalTaskUI : BaseUI, IJoystickController
    {
        public const string PREFAB_NAME = "WorldWar/PersonalTaskUI";

        [SerializeField]
        private RectTransform personalTaskItemParent;
        [SerializeField]
        private ScrollRect personalTaskItemScrollRect;
        [SerializeField]
        private GridLayoutGroup personalTaskItemGridLayoutGroup;

        public System.Action<string, System.Action> OnReceiveButtonCallback;

        private GameObject personalTaskItemPrefab;
        private List<PersonalTaskItemUI> personalTaskItemUIList;

        protected override void Awake()
        {
            base.Awake();

            personalTaskItemPrefab = UIService.LoadUI(UIService.UIType.PersonalTaskItemUI);
            personalTaskItemUIList = new List<PersonalTaskItemUI>();
        }

        /// <summary>
        /// Calling this again replaces all existing rows.
        /// </summary>
        public void SetPersonalTaskStatuses(TaskCurrentStatus[] pTaskCurStatuses)
        {
            ClearPersonalTaskItemUIList();

            // 领取奖励的排在最后
            System.Array.Sort(pTaskCurStatuses, SortTaskStatuses);

            // The sort above reorders the passed array in place, so the caller sees the new order
            // as well.
            TaskCurrentStatus taskCurStatus = null;
            GameObject obj = null;
            PersonalTaskItemUI ui = null;
            for (int i = 0; i < pTaskCurStatuses.Length; i++)
            {
                taskCurStatus = pTaskCurStatuses[i];

                PersonalTaskData personalTaskData = PersonalTaskDataManager.Instance.Find(taskCurStatus.TaskId);
                obj = GameObject.Instantiate(personalTaskItemPrefab);
                obj.transform.SetParent(personalTaskItemParent, false);
                ui = obj.GetComponent<PersonalTaskItemUI>();
                // Progress is set before SetButtonState, which reads it for the Undone label.
                ui.SetProgress(taskCurStatus.CurrentValue, personalTaskData.ThresholdValue);
                ui.SetPersonalTaskData(personalTaskData);
                ui.OnReceiveButtonCallback += OnreceiveButton;

                PersonalTaskItemUI.ButtonState buttonState = PersonalTaskItemUI.ButtonState.Undone;
                // A received reward takes priority over progress; otherwise, with a threshold of
                // 10, a current value of 9 is Undone and 10 or more is CanReceive.
                if (taskCurStatus.HasReceivedReward)
                {
                    buttonState = PersonalTaskItemUI.ButtonState.Received;
                }
                else if (taskCurStatus.CurrentValue < personalTaskData.ThresholdValue)
                {
                    buttonState = PersonalTaskItemUI.ButtonState.Undone;
                }
                else
                {
                    buttonState = PersonalTaskItemUI.ButtonState.CanReceive;
                }
                ui.SetButtonState(buttonState);

                personalTaskItemUIList.Add(ui);
            }

            UIService.AdjustScrollRectContentHeight(personalTaskItemParent,
                personalTaskItemGridLayoutGroup, pTaskCurStatuses.Length, 0);

            // Scrolls back to the top after each rebuild.
            personalTaskItemScrollRect.verticalNormalizedPosition = 1;
        }

        private void ClearPersonalTaskItemUIList()
        {
            for (int i = 0; i < personalTaskItemUIList.Count; i++)
            {
                personalTaskItemUIList[i].OnReceiveButtonCallback -= OnreceiveButton;
                Destroy(personalTaskItemUIList[i].gameObject);
            }
            personalTaskItemUIList.Clear();

        }

        /// <summary>
        /// Comparison for Array.Sort, where a positive result puts x after y. Unclaimed tasks come
        /// before claimed ones, and among unclaimed tasks those at or past their threshold come
        /// first. Every other tie, including two claimed tasks, falls to an ordinal TaskId
        /// comparison. For example, unclaimed 12/10, unclaimed 3/10 and a claimed task sort in that
        /// order.
        /// </summary>
        private int SortTaskStatuses(TaskCurrentStatus x, TaskCurrentStatus y)
        {
            if (x.HasReceivedReward && !y.HasReceivedReward)
            {
                return 1;
            }
            else if (!x.HasReceivedReward && y.HasReceivedReward)
            {
                return -1;
            }
            else if (!x.HasReceivedReward && !y.HasReceivedReward)
            {
                // Static task data is looked up on every comparison to read the two thresholds.
                PersonalTaskData personalTaskDataX = PersonalTaskDataManager.Instance.Find(x.TaskId);
                PersonalTaskData personalTaskDataY = PersonalTaskDataManager.Instance.Find(y.TaskId);

                if (x.CurrentValue < personalTaskDataX.ThresholdValue &&
                    y.CurrentValue >= personalTaskDataY.ThresholdValue)
                {
                    return 1;
                }
                else if (x.CurrentValue >= personalTaskDataX.ThresholdValue &&
                    y.CurrentValue < personalTaskDataY.ThresholdValue)
                {
                    return -1;
                }
            }

            return string.CompareOrdinal(x.TaskId, y.TaskId);
        }

        public void OnCloseButton()
        {
            UIManager.HideUI(this);
            AudioController.Instance.PlayDefaultCancel();
            // The close event is sent after hiding, with no payload.
            EventCenter.Notify(MainEvent.PERSONAL_TASK_UI_CLOSE, null);
        }

        private void OnreceiveButton(string pPersonalTaskID, System.Action pOnSuccessCallback)
        {
            if (OnReceiveButtonCallback != null)
            {
                OnReceiveButtonCallback(pPersonalTaskID, pOnSuccessCallback);
            }
        }
    }
}
