/*
 * Shop price records filled by Newtonsoft.Json through private setters: id, price type and price.
 * The accessory variant adds a slot number and a probability string.
 */
using Newtonsoft.Json;

namespace MasterWebApplication.Models.GameDataStructure.CustomStructure
{
    public class PurchasableGoodsData
    {
        public PurchasableGoodsData()
        {
        }

        [JsonProperty]
        public string ID { get; private set; }
        [JsonProperty]
        public ResourceType PriceType { get; private set; }
        [JsonProperty]
        public int Price { get; private set; }
    }

    public class PurchasableGoodsWithAccessoryData : PurchasableGoodsData
    {
        [JsonProperty]
        public int Slot;
        [JsonProperty]
        public string AccessoryProbability;
    }
}
