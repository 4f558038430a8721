/*
 * Shared fields of buyable goods: name and description IDs, MaxHP, run speed in FP, a slot, an
 * accessory probability ID, an icon, and a price type and amount. WeaponData and EquipData extend
 * it.
 */
using EvtaRio.Library;
using Newtonsoft.Json;

using TrueSync;

namespace Gunplay.Data
{
    public class GoodsData
	{
		public int ID { get; set; }
        public int Name { get; set; }
        public int MaxHP { get; set; }
        public FP RunSpd { get; set; }
        public int Slot { get; set; }
        public string AccessoryProbability { get; set; }
        public int Description { get; set; }
        public string Icon { get; set; }
        public int PriceType { get; set; }
        public int Price { get; set; }
	}
}
