/*
 * Holds a player's name, camp byte and per-task progress records, read and written by
 * Newtonsoft.Json.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace MasterWebApplication.Models.DatabaseStructure
{
    public class PlayerActivityInformation
    {
        [JsonProperty]
        public string Name;
        [JsonProperty]
        public byte Camp;
        [JsonProperty]
        public List<TaskCurrentStatus> PersonalTaskStatuses;
    }
}
