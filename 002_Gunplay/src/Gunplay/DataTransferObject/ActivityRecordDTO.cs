/*
 * Asks for a battlefield's activity record as seen by a camp; the reply lists the record's
 * messages. Each message says how long ago it was sent (TimeDiff); the client turns that into
 * its own clock time with SetClientForetime.
 */
using EvtaRio.Library.DataTransmission;
using Gunplay.Game;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/activity/record")]
    public class ActivityRecordRequestDTO : BaseRequestDTO
    {
        public ActivityRecordRequestDTO(BaseUserData User, string BattlefieldId, WorldWarCamp Camp) : base(User)
        {
            this.BattlefieldId = BattlefieldId;
            this.Camp = Camp;
        }

        public string BattlefieldId { get; private set; }
        public WorldWarCamp Camp { get; private set; }
    }

    public class MessageTime
    {
        public MessageTime(string pId, string[] pDescriptionParameters, DateTime pTime, TimeSpan pTimeDiff)
        {
            Id = pId;
            DescriptionParameters = pDescriptionParameters;
            TimeTicks = pTime.Ticks;
            TimeDiff = pTimeDiff;
        }

        /// <summary>
        /// Text id of the message; DescriptionParameters fill its placeholders.
        /// </summary>
        [JsonProperty]
        public string Id { get; private set; }

        [JsonProperty]
        public string[] DescriptionParameters { get; private set; }

        /// <summary>
        /// Server time of the message, in ticks.
        /// </summary>
        [JsonProperty]
        public long TimeTicks { get; private set; }

        /// <summary>
        /// How long before the reply the message was sent.
        /// </summary>
        [JsonProperty]
        public TimeSpan TimeDiff { get; private set; }

        // Client Property:
        public DateTime ClientForetime { get; private set; }

        public void SetClientForetime(DateTime pForetime)
        {
            ClientForetime = pForetime;
        }
    }

    public class ActivityRecordResponseDTO
    {
        public ActivityRecordResponseDTO(List<MessageTime> pMessageList)
        {
            MessageList = pMessageList;
        }

        [JsonProperty]
        public List<MessageTime> MessageList { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = "\nMessages:";
            foreach (var item in MessageList)
            {
                debugMessage += string.Format("\n {0} ({1}) {2} ago", item.Id, string.Join(", ", item.DescriptionParameters), item.TimeDiff);
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
