/*
 * Base for upgrade rows: the item being upgraded (UpgradedResourceID), the level reached, a price,
 * and materials mapped to counts. EquipUpgradeDataManager matches rows by that ID and Level.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using EvtaRio.Library;

namespace Gunplay.Data
{
    /// <summary>
    /// 裝備或武器
    /// </summary>
    public class UpgradableGoodsData
    {
		public string ID { get; set; }
		public int UpgradedResourceID { get; set; }
        /// <summary>
        /// 等級
        /// </summary>
		public int Level { get; set; }
		public int Price { get; set; }

		[JsonConverter(typeof(CustomStringDictionaryConverter))]
		public Dictionary<string, int> Materials { get; set; }
    }
}
