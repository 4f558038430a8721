/*
 * Weapon definition extending GoodsData: type, a purchase flag, attack, range, fire rate, ammo,
 * reload time, hit, area, projectile speed and distance, model names and an action type.
 */
using TrueSync;

namespace Gunplay.Data
{
    public class WeaponData : GoodsData
    {
        public int Type { get; set; }
        public int CanPurchase { get; set; }
        public int Atk { get; set; }
        /// <summary>
        /// Range, timing and projectile values use TrueSync FP, while Atk, RateOfFire, MaxAmmo and
        /// CanPurchase stay ints.
        /// </summary>
        public FP AtkRange { get; set; }
        public int RateOfFire { get; set; }
        public int MaxAmmo { get; set; }
        public FP ReloadTime { get; set; }
        public FP Hit { get; set; }
        public FP AtkAOE { get; set; }
        public FP ProjectileSpd { get; set; }
        public FP ProjectileDistance { get; set; }
        public string ModelName { get; set; }
        public string AmmoModelName { get; set; }

        public int ActionType { get; set; }

    }
}
