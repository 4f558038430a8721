/*
 * Queries task progress with a GET to api/task/status on the MASTER server, naming a task type,
 * task id and extra parameter. The reply is an array of per-task statuses, each with a current
 * value and a reward flag, which ToDebugMessage prints one per line.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/task/status")]
    public class TaskStatusRequestDTO : BaseRequestDTO
    {
        public TaskStatusRequestDTO(BaseUserData User, TaskType TaskType, string TaskId, string ExtraParameter) : base(User)
        {
            this.TaskType = TaskType;
            this.TaskId = TaskId;
            this.ExtraParameter = ExtraParameter;
        }

        public TaskType TaskType { get; private set; }
        public string TaskId { get; private set; }
        public string ExtraParameter { get; private set; }
    }

    public class TaskCurrentStatus
    {
        [JsonProperty]
        public string TaskId;

        [JsonProperty]
        public int CurrentValue;

        [JsonProperty]
        public bool HasReceivedReward;

        public string ToDebugMessage()
        {
            // Example: TaskId T1 with value 3 and no reward prints T1 Current Value: 3. Has
            // Received Reward? False.
            return string.Format("{0} Current Value: {1}. Has Received Reward? {2}", TaskId, CurrentValue, HasReceivedReward);
        }
    }

    public class TaskStatusResponseDTO
    {
        public TaskStatusResponseDTO(TaskCurrentStatus[] pTaskStatuses)
        {
            TaskStatuses = pTaskStatuses;
        }

        [JsonProperty]
        public TaskCurrentStatus[] TaskStatuses { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = "\nTask Statuses:";
            // Each status goes on its own indented line; the array must be non-null, and an empty
            // one leaves just the header.
            foreach (var item in TaskStatuses)
            {
                debugMessage += string.Format("\n {0}", item.ToDebugMessage());
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
