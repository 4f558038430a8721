/*
 * Defines the exchange call: a request naming a code type, a code and an extra parameter, tagged
 * for the MASTER server as a POST to api/exchange. The reply holds a failure reason and the
 * player's information, and its ToDebugMessage turns it into a readable report.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/exchange")]
    public class ExchangeRequestDTO : BaseRequestDTO
    {
        /// <summary>
        /// User goes to the base request; the other three values are kept as given, with no checks.
        /// </summary>
        public ExchangeRequestDTO(BaseUserData User, CodeType CodeType, string Code, string ExtraParameter) : base(User)
        {
            this.CodeType = CodeType;
            this.Code = Code;
            this.ExtraParameter = ExtraParameter;
        }

        public CodeType CodeType { get; private set; }
        public string Code { get; private set; }
        public string ExtraParameter { get; private set; }
    }

    public class ExchangeResponseDTO
    {
        public ExchangeResponseDTO(ExchangeFailReasonType pFailReason, PlayerInformation pInformation)
        {
            FailReason = pFailReason;
            Information = pInformation;
        }

        [JsonProperty]
        public ExchangeFailReasonType FailReason { get; private set; }

        [JsonProperty]
        public PlayerInformation Information { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            // NONE means success, and only then is Information read and appended; any other reason
            // prints just its name.
            if (FailReason == ExchangeFailReasonType.NONE)
            {
                debugMessage += "Exchange success";
                debugMessage += Information.ToDebugMessage();
            }
            else
            {
                debugMessage += "Exchange fail!";
                debugMessage += string.Format("\nReason: {0}", FailReason.ToString());
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
