/*
 * Carries the server's reply to an equipment upgrade: a failure reason, a failure payload kept as
 * JSON text, and the player's information. ToDebugMessage builds a readable report from it.
 * GetInsufficientResourceType reads the payload back to pick a resource type. Both readers
 * deserialize FailData as a string-to-int map, so the payload given to the constructor should
 * serialize to that shape.
 */
using Gunplay.Feature;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.DataTransferObject
{
    public class EquipUpgradeResponseDTO
    {
        public EquipUpgradeResponseDTO(EquipUpgradeFailReasonType pFailReason, object pFailData, PlayerInformation pInformation)
        {
            FailReason = pFailReason;
            // The payload is stored already serialized, so a null pFailData becomes the JSON text
            // "null" rather than a null string.
            FailData = JsonConvert.SerializeObject(pFailData);
            Information = pInformation;
        }

        [JsonProperty]
        public EquipUpgradeFailReasonType FailReason { get; private set; }

        [JsonProperty]
        public string FailData { get; private set; }

        [JsonProperty]
        public PlayerInformation Information { get; private set; }

        public string ToDebugMessage()
        {
            string debugMessage = string.Empty;

            // NONE marks success, and only then is Information read, so a successful reply needs a
            // non-null Information.
            if (FailReason == EquipUpgradeFailReasonType.NONE)
            {
                debugMessage += "Equip upgrade success";
                debugMessage += Information.ToDebugMessage();
            }
            else
            {
                debugMessage += "Equip upgrade fail!";
                debugMessage += string.Format("\nReason: {0}", FailReason.ToString());

                switch (FailReason)
                {
                    // Only NOT_ENOUGH_MATERIALS has extra detail; any other reason prints just its
                    // name.
                    case EquipUpgradeFailReasonType.NOT_ENOUGH_MATERIALS:
                        debugMessage += "\n\nInsufficient Resources";
                        Dictionary<string, int> resources = JsonConvert.DeserializeObject<Dictionary<string, int>>(FailData);
                        debugMessage += ResourcesDebugger.ToDebugMessage(resources);
                        break;
                }

            }
            debugMessage += "\n";

            return debugMessage;
        }

        public ResourceType GetInsufficientResourceType()
        {
            ResourceType selType = ResourceType.None;

            // With no payload FailData holds "null", which passes this check and deserializes to
            // null; the ?? fallback below then gives an empty loop, so None is returned.
            if (!string.IsNullOrEmpty(FailData))
            {
                Dictionary<string, int> resources = JsonConvert.DeserializeObject<Dictionary<string, int>>(FailData);
                foreach (var item in resources ?? new Dictionary<string, int>())
                {
                    // Only the first entry the dictionary yields is parsed, and its key's resource
                    // type becomes the result; later entries are ignored.
                    ResourceKey key = ResourceKeyParser.GetResourceKey(item.Key);
                    selType = key.Type;
                    break;
                }
            }

            return selType;
        }
    }
}
