/*
 * Definition of an ally: the CharID of its character row, localized name and info IDs, icon and
 * portrait names, HpUp, the allowed weapon types as an int array, and a price type and amount.
 */
using EvtaRio.Library;
using Newtonsoft.Json;

namespace Gunplay.Data
{
	public class AllyData
	{
        public int ID { get; set; }
        public int CharID { get; set; }
        public int Name { get; set; }
        public int Info { get; set; }
        public string Icon { get; set; }
        public string Portrait { get; set; }
        public int HpUp { get; set; }

		[JsonConverter(typeof(CustomIntArrayConverter))]
		public int[] WeaponTypes { get; set; }

		public int PriceType { get; set; }
		public int Price { get; set; }
	}
}
