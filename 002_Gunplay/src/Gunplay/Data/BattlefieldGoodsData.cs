/*
 * Battlefield shop item: target and effect description IDs, a cost type and amount, an icon, and
 * the ID of a battlefield effect.
 */
namespace Gunplay.Data
{
	public class BattlefieldGoodsData
	{
		public string ID { get; set; }
		public int TargetDesc { get; set; }
		public int EffectDesc { get; set; }
		public int CostType { get; set; }
		public int CostAmount { get; set; }
        public string BattlefieldEffectID { get; set; }
		public string Icon { get; set; }
	}
}
