/*
 * Defines accessory manufacturing: the request names the wearing type, the team member and the
 * goods, sent to the MASTER server as a POST to api/accessory/manufacture. The reply carries a
 * failure reason, a JSON-serialized failure payload, the manufactured accessory and the player's
 * material counts. On success ToDebugMessage prints the accessory and materials; on a material
 * shortage it deserializes the payload as a string-to-int map.
 */
using EvtaRio.Library.DataTransmission;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    [Server(ServerType.MASTER)]
    [HTTPMethod(HTTPMethodType.POST)]
    [Route("api/accessory/manufacture")]
    public class ManufactureAccessoryRequestDTO : BaseRequestDTO
    {
        public ManufactureAccessoryRequestDTO(BaseUserData User, CharacterWearing WearingType, string MemberId, string GoodsId) : base(User)
        {
            this.WearingType = WearingType;
            this.MemberId = MemberId;
            this.GoodsId = GoodsId;
        }

        public CharacterWearing WearingType { get; private set; }
        public string MemberId { get; private set; }
        public string GoodsId { get; private set; }
    }

    public class ManufactureAccessoryResponseDTO
    {
        public ManufactureAccessoryResponseDTO(ManufactureFailReasonType pFailReason, object pFailData, AccessoryProductionData pManufacturedAccessory, Dictionary<string, int> pMaterials)
        {
            FailReason = pFailReason;
            // Serialized here so the payload travels as text; a null payload becomes the string
            // "null".
            FailData = JsonConvert.SerializeObject(pFailData);
            ManufacturedAccessory = pManufacturedAccessory;
            Materials = pMaterials;
        }

        [JsonProperty]
        public ManufactureFailReasonType FailReason { get; private set; }

        [JsonProperty]
        public string FailData { get; private set; }

        [JsonProperty]
        public AccessoryProductionData ManufacturedAccessory { get; private set; }

        [JsonProperty]
        public Dictionary<string, int> Materials { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            if (FailReason == ManufactureFailReasonType.NONE)
            {
                debugMessage += "Manufacture accessory success";
                // The accessory's ToString returns its JSON, so the report shows its id and
                // generated properties.
                debugMessage += string.Format("\n{0}", ManufacturedAccessory.ToString());
                debugMessage += "\n\nPlayer Materials";
                // Materials is read only on success, so it must be non-null then; each entry
                // prints as key: count.
                foreach (var item in Materials)
                {
                    debugMessage += string.Format("\n {0}: {1}", item.Key, item.Value);
                }
            }
            else
            {
                debugMessage += "Manufacture accessory fail!";
                debugMessage += string.Format("\nReason: {0}", FailReason.ToString());

                switch (FailReason)
                {
                    case ManufactureFailReasonType.NOT_ENOUGH_MATERIALS:
                        debugMessage += "\n\nInsufficient Resources";
                        // The shortage payload must be a string-to-int map; another shape fails to
                        // deserialize here.
                        Dictionary<string, int> resources = JsonConvert.DeserializeObject<Dictionary<string, int>>(FailData);
                        debugMessage += ResourcesDebugger.ToDebugMessage(resources);
                        break;
                }

            }
            debugMessage += "\n";

            return debugMessage;
        }
    }
}
