/*
 * Buys one goods item of a goods type. ExtraParameter names what the item is bought for: the team
 * member for weapons and equips, the battlefield for battlefield goods. The reply tells why a
 * purchase failed (NONE when it succeeded) and carries the player's information afterwards.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/goods/buy")]
    public class BuyGoodsRequestDTO : BaseRequestDTO
    {
        public BuyGoodsRequestDTO(BaseUserData User, GoodsType GoodsType, string GoodsId, string ExtraParameter = "") : base(User)
        {
            this.GoodsType = GoodsType;
            this.GoodsId = GoodsId;
            this.ExtraParameter = ExtraParameter;
        }

        public GoodsType GoodsType { get; private set; }
        public string GoodsId { get; private set; }
        public string ExtraParameter { get; private set; }
    }

    public class BuyGoodsResponseDTO
    {
        public BuyGoodsResponseDTO(BuyFailReasonType pFailReason, object pPerformanceData, PlayerInformation pInformation, bool pIsImmediateUsed)
        {
            FailReason = pFailReason;
            PerformanceData = JsonConvert.SerializeObject(pPerformanceData);
            Information = pInformation;
            IsImmediateUsed = pIsImmediateUsed;
        }

        [JsonProperty]
        public BuyFailReasonType FailReason { get; private set; }

        /// <summary>
        /// What the purchase set off, as JSON ("null" when nothing).
        /// </summary>
        [JsonProperty]
        public string PerformanceData { get; private set; }

        [JsonProperty]
        public PlayerInformation Information { get; private set; }

        /// <summary>
        /// True when the goods take effect at once instead of going to the inventory.
        /// </summary>
        [JsonProperty]
        public bool IsImmediateUsed { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            if (FailReason == BuyFailReasonType.NONE)
            {
                debugMessage += "Buy goods success";
                debugMessage += string.Format("\nImmediate Used? {0}", IsImmediateUsed);
                debugMessage += Information.ToDebugMessage();
            }
            else
            {
                debugMessage += "Buy goods fail!";
                debugMessage += string.Format("\nReason: {0}", FailReason.ToString());
            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
