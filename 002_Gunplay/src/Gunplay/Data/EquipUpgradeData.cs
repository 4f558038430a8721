/*
 * One upgrade step for an equipment item, adding MaxHP, Dodge and RunSpd to the upgradable goods
 * fields.
 */
using EvtaRio.Library;
using Newtonsoft.Json;

using TrueSync;

namespace Gunplay.Data
{
	public class EquipUpgradeData : UpgradableGoodsData
	{
        public int MaxHP { get; set; }
        public FP Dodge { get; set; }
        public FP RunSpd { get; set; }

		/// <summary>
		/// Adds b's three stats into a and returns a itself, so a changes in place; Level, Price,
		/// Materials and ID keep a's values.
		/// </summary>
		public static EquipUpgradeData operator +(EquipUpgradeData a, EquipUpgradeData b)
		{
			a.MaxHP += b.MaxHP;
            a.Dodge += b.Dodge;
            a.RunSpd += b.RunSpd;
			return a;
		}
	}
}
