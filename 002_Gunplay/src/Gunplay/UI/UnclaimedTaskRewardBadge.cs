/*
 * Shows or hides a badge image depending on whether any personal activity task has reached its
 * threshold without its reward being claimed. Each time the component is enabled, and each time
 * the personal task UI close event fires, it sends a task status request. The response callback
 * then toggles the badge. The event listener is added in Awake and removed in OnDestroy, so it
 * lives as long as the component.
 */
using UnityEngine;
using EvtaRio.Library;
using UnityEngine.UI;
using CynoFen;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.DataTransferObject;
using EvtaRio.Library.DataTransmission;

namespace Gunplay.UI
{
    public class UnclaimedTaskRewardBadge : MonoBehaviour
    {
        [SerializeField]
        private Image BadgeImage;

        private void Awake()
        {
            EventCenter.AddListener(MainEvent.PERSONAL_TASK_UI_CLOSE, OnPersonalTaskUIClose);
        }

        private void OnDestroy()
        { 
            EventCenter.RemoveListener(MainEvent.PERSONAL_TASK_UI_CLOSE, OnPersonalTaskUIClose);
        }

        private void OnPersonalTaskUIClose(EventData pData)
        {
            UpdateBadge();
        }

        private void OnEnable()
        {  
            UpdateBadge();
        }

        private void UpdateBadge()
        {
            TaskStatusRequestDTO request = new TaskStatusRequestDTO(MainData.Instance.UserData,
                TaskType.ACTIVITY_PERSONAL_TASK, string.Empty, string.Empty);

            // The badge changes only inside the response callback, so it keeps its previous state
            // until the reply arrives.
            HTTPHandler.Instance.SendThenReceive<TaskStatusResponseDTO>
                (request, (TaskStatusResponseDTO pTaskStatusResponse) =>
                {
                    UIService.HideLoadingUI();
                    if (HaveUnclaimedTaskReward(pTaskStatusResponse.TaskStatuses))
                    {
                        BadgeImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        BadgeImage.gameObject.SetActive(false);
                    }
                });
        }

        /// <summary>
        /// Returns true at the first task that is unclaimed and whose CurrentValue is at least its
        /// ThresholdValue. For example, current 5 with threshold 5 counts, while current 4 does
        /// not. An empty array returns false.
        /// </summary>
        private bool HaveUnclaimedTaskReward(TaskCurrentStatus[] pTaskCurStatuses)
        {
            TaskCurrentStatus taskCurStatus = null;
            for (int i = 0; i < pTaskCurStatuses.Length; i++)
            {
                taskCurStatus = pTaskCurStatuses[i];
                // The task data is looked up before the reward check, but only its ThresholdValue
                // is used.
                var personalTaskData = PersonalTaskDataManager.Instance.Find(taskCurStatus.TaskId);
                if (taskCurStatus.HasReceivedReward)
                {
                    continue;
                }
                if (taskCurStatus.CurrentValue < personalTaskData.ThresholdValue)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
    }
}
