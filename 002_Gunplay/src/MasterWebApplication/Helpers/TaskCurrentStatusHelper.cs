/*
 * Reads and updates a player's list of TaskCurrentStatus entries against task records keyed by
 * task id. The list entries are changed directly, and CurrentValue is changed through Interlocked
 * operations on each entry's field.
 */
using System.Collections.Generic;
using System.Threading;
using Gunplay.Data;
using MasterWebApplication.Models.DatabaseStructure;

namespace MasterWebApplication.Helpers
{
    public class TaskCurrentStatusHelper
    {
        /// <summary>累加任務值</summary>
        public static void AccumulateTaskCurrentValues(ref List<TaskCurrentStatus> rTaskStatuses, Dictionary<string, PersonalTaskData> pNeedUpdateTasks, int pFinishedValue)
        {
            // A null task dictionary changes nothing, and a status whose TaskId is not in the
            // dictionary is skipped.
            if (pNeedUpdateTasks == null) {return;}

            foreach (var taskStatue in rTaskStatuses)
            {
                if (pNeedUpdateTasks.ContainsKey(taskStatue.TaskId))
                {
                    var needUpdateTask = pNeedUpdateTasks[taskStatue.TaskId];
                    Interlocked.Add(ref taskStatue.CurrentValue, pFinishedValue);

                    
                    // Caps the value at the task's threshold after adding, e.g. 8 plus 5 against a
                    // threshold of 10 stores 10.
                    if (taskStatue.CurrentValue > needUpdateTask.ThresholdValue)
                    {
                        taskStatue.CurrentValue = needUpdateTask.ThresholdValue;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites CurrentValue with pCurrentValue for every status whose id appears in
        /// pTaskIdList, without any threshold cap; ids that have no status are ignored.
        /// </summary>
        public static void UpdateTaskCurrentValue(ref List<TaskCurrentStatus> rTaskStatuses, List<string> pTaskIdList, int pCurrentValue)
        {
            foreach (var taskStatue in rTaskStatuses)
            {
                foreach (var taskId in pTaskIdList)
                {
                    if (taskStatue.TaskId == taskId)
                    {
                        Interlocked.Exchange(ref taskStatue.CurrentValue, pCurrentValue);
                    }
                }
            }
        }

        /// <summary>
        /// Counts statuses whose task is in pNeedCountTasks and whose CurrentValue has reached the
        /// threshold, equal included; a null dictionary gives 0.
        /// </summary>
        public static int GetCompletedTaskAmount(List<TaskCurrentStatus> pTaskStatuses, Dictionary<string, PersonalTaskData> pNeedCountTasks)
        {
            var completedTaskAmount = 0;
            if (pNeedCountTasks != null)
            {
                foreach (var taskStatue in pTaskStatuses)
                {
                    if (pNeedCountTasks.ContainsKey(taskStatue.TaskId))
                    {
                        var needCountTask = pNeedCountTasks[taskStatue.TaskId];
                        if (taskStatue.CurrentValue >= needCountTask.ThresholdValue)
                        {
                            completedTaskAmount++;
                        }
                    }
                }

            }

            return completedTaskAmount;
        }

        /// <summary>取得此任務id所對應的狀態</summary>
        public static TaskCurrentStatus GetStatus(List<TaskCurrentStatus> pTaskStatuses, string pTaskId)
        {
            TaskCurrentStatus result = null;

            // A null or empty id returns null without searching; otherwise the first status with
            // that id is returned, or null if none matches.
            if (!string.IsNullOrEmpty(pTaskId))
            {
                foreach (var taskStatue in pTaskStatuses)
                {
                    if (taskStatue.TaskId == pTaskId)
                    {
                        result = taskStatue;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
