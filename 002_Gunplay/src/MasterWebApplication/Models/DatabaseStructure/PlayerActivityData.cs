/*
 * Database model for a player's activity record, stored under the playerActivity table name, with
 * a helper that marks a personal task's reward as received.
 */
using Newtonsoft.Json;

namespace MasterWebApplication.Models.DatabaseStructure
{
    public class PlayerActivityData
    {
        public const string TABLE_NAME = "playerActivity";

        [JsonProperty("information")]
        public PlayerActivityInformation Information;

        public PlayerActivityData() { }

        public void EnableReceivedTaskReward(string pTaskId)
        {
            // Only the first status with a matching task id is marked, and an unknown id changes
            // nothing.
            foreach (TaskCurrentStatus status in Information.PersonalTaskStatuses)
            {
                if (status.TaskId == pTaskId)
                {
                    status.HasReceivedReward = true;
                    break;
                }
            }
        }
    }
}
