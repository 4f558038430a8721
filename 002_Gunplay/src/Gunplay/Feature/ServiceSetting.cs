/*
 * Holds the backend service URLs, the data version and the cryptography type, read by Json.NET
 * from the server setting files. [JsonProperty] lets the deserializer use the private setters.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
using EvtaRio.Library.Cryptography;
using UnityEngine;

namespace Gunplay.Feature
{
    public class ServiceSetting
    {
        [JsonProperty]
        public string LoginServiceUrl { get; private set; }

        [JsonProperty]
        public string BillingServiceUrl { get; private set; }

        [JsonProperty]
        public string MasterServiceUrl { get; private set; }

        [JsonProperty]
        public string SchedulerServiceUrl { get; private set; }
    }

    public class GameProjectSetting {

        [JsonProperty]
        public int DataVersion { get; private set; }

        [JsonProperty]
        public CryptographyType Cryptography { get; private set; }

    }
}
