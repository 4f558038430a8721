/*
 * Reads, creates, updates and advances a player's activity record, which holds the name, the camp
 * and one TaskCurrentStatus per personal task. Records live in DatabaseSimulator under the fixed
 * key "playerActivity", shared by every load and save here. The progress methods take the record
 * by ref and change its status list in place without saving; UpdatePlayerActivityData writes the
 * record back.
 */
using System;
using System.Collections.Generic;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Game;
using MasterWebApplication.Models.DatabaseStructure;
using EvtaRio.Library;
using TaskCurrentStatus = MasterWebApplication.Models.DatabaseStructure.TaskCurrentStatus;

namespace MasterWebApplication.Helpers
{
    public class PlayerActivityDataHelper
    {
        /// <summary>
        /// Applies one stage completion. Stage-completion tasks gain 1 and kill-count tasks gain
        /// the reported kills; both are filtered by the stage ID as aim and capped at each task's
        /// threshold by TaskCurrentStatusHelper.
        /// </summary>
        public static void AccumulateRelatedTaskProgress(ref PlayerActivityData rPlayerActivityData, StageCompletedRequestDTO pRequestDTO)
        {
            if (rPlayerActivityData == null) { return; }

            var taskData = new Dictionary<string, PersonalTaskData>();
            var completedAim = pRequestDTO.StageID;
            var completedCondition = TaskCondition.BATTLEFIELD_STAGE_COMPLETED;

            //有Camp代表是營區戰門
            if (pRequestDTO.ExtraInformation != null && string.IsNullOrEmpty(pRequestDTO.ExtraInformation.CampTaskID))
            {
                // Reached only when ExtraInformation is present and carries no CampTaskID. With a
                // camp task ID, or with no ExtraInformation, taskData stays empty and no stage
                // task advances.
                taskData = PersonalTaskTaskDataHelper.GetTasks(completedCondition, completedAim);  
            }
            else
            {
                //營區戰門任務
            }

            TaskCurrentStatusHelper.AccumulateTaskCurrentValues(ref rPlayerActivityData.Information.PersonalTaskStatuses, taskData, 1);
            
            //紀錄計算任務的數量 新增一個紀錄的Task 不然會吃不到了
            if (pRequestDTO.StatisticalInformation != null)
            {
                // Kill tasks use the same aim filter and gain NumberOfKills at once, e.g. a task
                // at 3 of 10 with 5 kills reaches 8. With no StatisticalInformation they are left
                // as they are.
                taskData = PersonalTaskTaskDataHelper.GetTasks(TaskCondition.NUMBER_OF_KILLS, completedAim);
                TaskCurrentStatusHelper.AccumulateTaskCurrentValues(ref rPlayerActivityData.Information.PersonalTaskStatuses, taskData, pRequestDTO.StatisticalInformation.NumberOfKills);
            }


        }


        /// <summary>
        /// Counts finished tasks of every other condition, meaning CurrentValue has reached the
        /// threshold. It writes that count into each PERSONAL_TASK_COMPLETED status, replacing the
        /// value rather than adding to it and applying no cap, e.g. 4 finished tasks set each of
        /// them to 4.
        /// </summary>
        public static void AccumulateCompletedTaskAmount(ref PlayerActivityData rPlayerActivityData)
        {
            if (rPlayerActivityData == null) { return; }
            var taskData = PersonalTaskTaskDataHelper.GetTasksExceptSpecifyCondition(TaskCondition.PERSONAL_TASK_COMPLETED);
            var completedTaskAmount = TaskCurrentStatusHelper.GetCompletedTaskAmount(rPlayerActivityData.Information.PersonalTaskStatuses, taskData); 
            var completedTaskIdList = PersonalTaskTaskDataHelper.GetTaskIdList(TaskCondition.PERSONAL_TASK_COMPLETED);
            TaskCurrentStatusHelper.UpdateTaskCurrentValue(ref rPlayerActivityData.Information.PersonalTaskStatuses, completedTaskIdList ,completedTaskAmount);


        }

        /// <summary>
        /// Loads the record under "playerActivity". The create handler builds a default from
        /// pPlayerName, so the name only takes part when a default is built.
        /// </summary>
        public static void GetOrCreatePlayerActivityData(string pPlayerName, Action<PlayerActivityData> pDoneCallback)
        {
            const string persistentKey = "playerActivity";

            DatabaseSimulator.Instance.GetOrCreateData<PlayerActivityData>(persistentKey, () => {
                var playerActivityData = CreateDefaultData(pPlayerName);
                return playerActivityData;

            }, pDoneCallback);
        }

        public static PlayerActivityData CreateDefaultData(string pPlayerName)
        {
            var playerActivityData = new PlayerActivityData
            {
                Information = new PlayerActivityInformation
                {
                    Name = pPlayerName,
                    Camp = (byte)WorldWarCamp.NONE,
                    PersonalTaskStatuses = CreatePersonalTaskStatuses(),
                }
            };

            return playerActivityData;
        }

        /// <summary>
        /// Builds one status per task record, at value 0 with no reward claimed. Accumulation walks
        /// this list, so a task with no status here never advances.
        /// </summary>
        private static List<TaskCurrentStatus> CreatePersonalTaskStatuses()
        {
            var personalTaskStasuses = new List<TaskCurrentStatus>();
            var personalTaskDatas = PersonalTaskDataManager.Instance.ToArray();
            foreach (var personalTaskData in personalTaskDatas)
            {
                var taskStatus = new TaskCurrentStatus
                {
                    TaskId = personalTaskData.ID,
                    CurrentValue = 0,
                    HasReceivedReward = false
                };

                personalTaskStasuses.Add(taskStatus);
            }

            return personalTaskStasuses;
        }

        public static void GetPlayerActivityData(Action<PlayerActivityData> pDoneCallback)
        {
            const string persistentKey = "playerActivity";
            DatabaseSimulator.Instance.GetData(persistentKey, pDoneCallback);
        }

        /// <summary>
        /// A null record is ignored and pDoneCallback is not invoked.
        /// </summary>
        public static void UpdatePlayerActivityData(PlayerActivityData pPlayerActivityData, Action pDoneCallback)
        {
            const string persistentKey = "playerActivity";
            if (pPlayerActivityData == null) { return; }

            DatabaseSimulator.Instance.SetData(persistentKey, pPlayerActivityData, pDoneCallback);
        }

        /// <summary>
        /// Reports NONE when no record or no Information is stored; otherwise it casts the stored
        /// byte Camp to WorldWarCamp. A null callback is tolerated on both paths.
        /// </summary>
        public static void GetPlayerCamp(Action<WorldWarCamp> pDoneCallback)
        {
            GetPlayerActivityData(playerActivityData => 
            {
                if (playerActivityData == null || playerActivityData.Information == null)
                {
                    if (pDoneCallback != null)
                    {
                        pDoneCallback.Invoke(WorldWarCamp.NONE);
                    }

                    return;
                }

                var camp = (WorldWarCamp) playerActivityData.Information.Camp;
                if (pDoneCallback != null)
                {
                    pDoneCallback.Invoke(camp);
                }
            });
        }
    }
}
