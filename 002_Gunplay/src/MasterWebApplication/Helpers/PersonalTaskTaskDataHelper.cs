/*
 * Filters the personal task table by task condition. Every method walks all records from
 * PersonalTaskDataManager and returns either their IDs or a dictionary keyed by ID. The dictionary
 * variants throw ArgumentException if two matching records share an ID, since Dictionary.Add
 * rejects duplicates.
 */
using System.Collections.Generic;
using Gunplay.Data;

namespace MasterWebApplication.Helpers
{
    public class PersonalTaskTaskDataHelper
    {
        public static PersonalTaskData GetTaskData(string pTaskId)
        {
            return PersonalTaskDataManager.Instance.Find(pTaskId); 
        }

        /// <summary>
        /// Returns, in table order, the IDs of records whose Condition equals pCondition; no match
        /// gives an empty list.
        /// </summary>
        public static List<string> GetTaskIdList(TaskCondition pCondition)
        {
            var pesonalTaskDataList = PersonalTaskDataManager.Instance.ToArray();
            var resultList = new List<string>();
            foreach (var pesonalTaskData in pesonalTaskDataList)
            {
                if (pesonalTaskData.Condition == pCondition)
                {
                    resultList.Add(pesonalTaskData.ID);
                }
            }

            return resultList;
        }
        public static Dictionary<string, PersonalTaskData> GetTasks(TaskCondition pCondition)
        {
            var pesonalTaskDataList = PersonalTaskDataManager.Instance.ToArray();
            var resultDictionary = new Dictionary<string, PersonalTaskData>();
            foreach (var pesonalTaskData in pesonalTaskDataList)
            {
                if (pesonalTaskData.Condition == pCondition)
                {
                    resultDictionary.Add(pesonalTaskData.ID, pesonalTaskData);
                }
            }

            return resultDictionary;
        }

        /// <summary>
        /// Narrows the condition match by aim. A task with a null or empty Aims matches any
        /// completed aim; otherwise Aims must equal pCompletedAim exactly, so a task aimed at one
        /// stage is skipped when another stage is completed.
        /// </summary>
        public static Dictionary<string, PersonalTaskData> GetTasks(TaskCondition pCondition, string pCompletedAim)
        {
            var pesonalTaskDataList = PersonalTaskDataManager.Instance.ToArray();
            var resultDictionary = new Dictionary<string, PersonalTaskData>();
            foreach (var pesonalTaskData in pesonalTaskDataList)
            {
                if (pesonalTaskData.Condition == pCondition)
                {
                    if (string.IsNullOrEmpty(pesonalTaskData.Aims))
                    {
                        resultDictionary.Add(pesonalTaskData.ID, pesonalTaskData);
                    }
                    else if (pesonalTaskData.Aims == pCompletedAim)
                    {
                        resultDictionary.Add(pesonalTaskData.ID, pesonalTaskData);   
                    }
                }
            }

            return resultDictionary;
        }

        /// <summary>
        /// The complement of GetTasks: every record whose Condition differs from pCondition. This
        /// lets finished tasks be counted without the tasks that themselves count completions.
        /// </summary>
        public static Dictionary<string, PersonalTaskData> GetTasksExceptSpecifyCondition(TaskCondition pCondition)
        {
            var pesonalTaskDataList = PersonalTaskDataManager.Instance.ToArray();
            var resultDictionary = new Dictionary<string, PersonalTaskData>();
            foreach (var pesonalTaskData in pesonalTaskDataList)
            {
                if (pesonalTaskData.Condition == pCondition)
                {
                    continue;
                }

                resultDictionary.Add(pesonalTaskData.ID, pesonalTaskData);
            }

            return resultDictionary;
        }

    }
}
