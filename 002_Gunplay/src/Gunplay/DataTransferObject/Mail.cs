/*
 * Holds mail data passed between client and server: shared details of a mail, one player's read
 * and reward status for it, and a composition pairing the two. The composition's ToDebugMessage
 * reads both halves, so neither may be null when it runs.
 */
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    /// <summary>
    /// 郵件共有資訊
    /// </summary>
    public class MailInformation
    {
        /// <summary>
        /// 郵件唯一識別碼
        /// </summary>
        [JsonProperty]
        public string Id;

        /// <summary>
        /// 郵件發送序號
        /// </summary>
        [JsonProperty]
        public int SequenceNumber;

        /// <summary>
        /// 郵件發送日期
        /// </summary>
        [JsonProperty]
        public string SendDate;
    }

    /// <summary>
    /// 郵件個人狀態
    /// </summary>
    public class MailStatus
    {
        /// <summary>
        /// 是否已閱讀
        /// </summary>
        [JsonProperty]
        public bool HasRead;

        /// <summary>
        /// 是否已領取獎勵
        /// </summary>
        [JsonProperty]
        public bool HasReceivedReward;
    }

    /// <summary>
    /// The private setters are marked JsonProperty so the serializer can still fill them when a
    /// reply is read.
    /// </summary>
    public class MailComposition
    {
        public MailComposition(MailInformation pInformation, MailStatus pStatus)
        {
            Information = pInformation;
            Status = pStatus;
        }

        [JsonProperty]
        public MailInformation Information { get; private set; }

        [JsonProperty]
        public MailStatus Status { get; private set; }

        /// <summary>
        /// 郵件debug字串資訊
        /// </summary>
        public string ToDebugMessage()
        {
            // Each mail line begins with a newline so several mails can be concatenated into one
            // block, as ReceiveMailResponseDTO does.
            string debugMessage = string.Format("\nMail Id: {0}, Send Date: {1}. (Read? {2}, Received Reward? {3})", 
                Information.Id, Information.SendDate, Status.HasRead, Status.HasReceivedReward);
            return debugMessage;
        }
    }
}
