/*
 * Binds a device's account to a third-party account; the reply tells why binding failed (NONE
 * when it succeeded).
 */
using EvtaRio.Library.DataTransmission;
using Gunplay.DataTransferObject;
using Newtonsoft.Json;

namespace Gunplay.GameData
{
    /// <summary>
    /// Request and reply for the binding call, posted to the login server at api/binding. The
    /// request carries the device id, the account type and the third-party account id as set by its
    /// constructor; the reply carries a single FailReason.
    /// </summary>
    [Server(ServerType.LOGIN)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/binding")]
    public class BindingRequestDTO : IRequest
    {
        public BindingRequestDTO(string DeviceId, AccountType ThridPartyAccountType, string ThridPartyAccountId)
        {
            this.DeviceId = DeviceId;
            this.ThridPartyAccountType = ThridPartyAccountType;
            this.ThridPartyAccountId = ThridPartyAccountId;
        }

        public string DeviceId { get; private set; }
        public AccountType ThridPartyAccountType { get; private set; }
        public string ThridPartyAccountId { get; private set; }
    }

    public class BindingResponseDTO
    {
        public BindingResponseDTO(BindingFailReasonType pFailReason)
        {
            FailReason = pFailReason;
        }

        /// <summary>
        /// JsonProperty lets Json.NET fill this private setter when the server's reply is
        /// deserialized.
        /// </summary>
        [JsonProperty]
        public BindingFailReasonType FailReason { get; private set; }
    }
}
