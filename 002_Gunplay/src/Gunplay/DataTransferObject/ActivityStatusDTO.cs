/*
 * Asks which activities are running; the reply lists, per activity type, the running activities
 * with the time each has left.
 */
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/activity/status")]
    public class ActivityStatusRequestDTO : BaseRequestDTO
    {
        /// <summary>
        /// Carries nothing but the user data from the base class.
        /// </summary>
        public ActivityStatusRequestDTO(BaseUserData User) : base(User)
        {
        }
    }

    public class ActivityTime
    {
        /// <summary>
        /// One running activity; JsonProperty lets Json.NET read and write both properties despite
        /// their private setters.
        /// </summary>
        public ActivityTime(string pActivityId, TimeSpan pTimeLeft)
        {
            ActivityId = pActivityId;
            TimeLeft = pTimeLeft;
        }

        [JsonProperty]
        public string ActivityId { get; private set; }

        [JsonProperty]
        public TimeSpan TimeLeft { get; private set; }
    }

    public class ActivityStatusResponseDTO
    {
        /// <summary>
        /// Stores the given dictionary itself, keyed by activity type, each list holding that
        /// type's running activities.
        /// </summary>
        public ActivityStatusResponseDTO(Dictionary<ActivityType, List<ActivityTime>> pAllActiveActivities)
        {
            AllActiveActivities = pAllActiveActivities;
        }

        [JsonProperty]
        public Dictionary<ActivityType, List<ActivityTime>> AllActiveActivities { get; private set; }

        /// <summary>
        /// Time left of the first running world war.
        /// </summary>
        public TimeSpan GetWorldWarTimeLeft()
        {
            // Throws KeyNotFoundException when the reply has no WORLD_WAR key and
            // ArgumentOutOfRangeException when its list is empty, so call it only when a world war
            // is running.
            return AllActiveActivities[ActivityType.WORLD_WAR][0].TimeLeft;
        }

        public string ToDebugMessage()
        {
            string debugMessage = "\nAll Active Activities:";
            // Writes a line per activity type, then an indented line per activity with its time
            // left as TimeUtility text; the message starts and ends with a newline.
            foreach (var item in AllActiveActivities)
            {
                debugMessage += string.Format("\n {0}", item.Key);
                foreach (var activity in item.Value)
                {
                    debugMessage += string.Format("\n  {0} TimeLeft: {1}", activity.ActivityId, TimeUtility.GetTimeLeftText(activity.TimeLeft));
                }
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
