/*
 * Holds one weapon upgrade row's stat gains, the fractional ones as TrueSync FP, and lets rows be
 * summed with + into a total.
 */
using TrueSync;

namespace Gunplay.Data
{
	public class WeaponUpgradeData : UpgradableGoodsData
	{
        public int MaxHP { get; set; }
        public int Atk { get; set; }
        public FP AtkRange { get; set; }
        public int RateOfFire { get; set; }
        public FP Hit { get; set; }
        public FP RunSpd { get; set; }
        public int MaxAmmo { get; set; }
        public FP ReloadTime { get; set; }
        public FP AtkAOE { get; set; }

		/// <summary>
		/// Adds b's stats into a and returns a itself, so a + b changes a; Level and the other base
		/// fields are left alone.
		/// </summary>
		public static WeaponUpgradeData operator +(WeaponUpgradeData a, WeaponUpgradeData b)
		{
			a.MaxHP += b.MaxHP;
            a.Atk += b.Atk;
            a.AtkRange += b.AtkRange;
            a.RateOfFire += b.RateOfFire;
            a.Hit += b.Hit;
            a.RunSpd += b.RunSpd;
            a.MaxAmmo += b.MaxAmmo;
            a.ReloadTime += b.ReloadTime;
            a.AtkAOE += b.AtkAOE;
			return a;
		}
	}
}
