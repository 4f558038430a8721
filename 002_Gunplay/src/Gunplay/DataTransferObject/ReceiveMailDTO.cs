/*
 * Fetches the player's mail with a GET to api/mail/receive on the MASTER server; the reply holds
 * the mail list, reports whether any mail is unread and renders all mails for debugging.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.GET)]
    [Route("api/mail/receive")]
    public class ReceiveMailRequestDTO : BaseRequestDTO
    {
        public ReceiveMailRequestDTO(BaseUserData User) : base(User)
        {
        }
    }

    public class ReceiveMailResponseDTO
    {
        public ReceiveMailResponseDTO(List<MailComposition> pMailList)
        {
            MailList = pMailList;
        }

        [JsonProperty]
        public List<MailComposition> MailList { get; private set; }

        /// <summary>
        /// Stops at the first mail whose status is unread; an empty list gives false, and every
        /// entry's Status must be non-null.
        /// </summary>
        public bool HasUnreadMail()
        {
            bool hasUnreadMail = false;
            foreach (var item in MailList)
            {
                if (!item.Status.HasRead)
                {
                    hasUnreadMail = true;
                    break;
                }
            }

            return hasUnreadMail;
        }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            // The unread check runs first, so the flag heads the report before the mails are
            // listed.
            debugMessage += string.Format("\n\nHas Unread Mail? {0}", HasUnreadMail());
            debugMessage += "\n\nPlayer Mails";
            foreach (var item in MailList)
            {
                debugMessage += item.ToDebugMessage();
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
