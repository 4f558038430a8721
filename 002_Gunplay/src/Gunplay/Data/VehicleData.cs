/*
 * Vehicle definition: name, HP, attack, fire rate, run and rotation speeds, attack area,
 * projectile speed and distance, a skill ID, and model names. Its speeds and sizes are plain
 * floats, unlike the FP values in WeaponData.
 */
namespace Gunplay.Data
{
	public class VehicleData
	{
		public string ID { get; set; }
        public string Name { get; set; }
        public int MaxHP { get; set; }
        public int Atk { get; set; }
        public int RateOfFire { get; set; }
        public float RunSpd { get; set; }
        public float RotateSpd { get; set; }
        public float AtkAOE { get; set; }
        public float ProjectileSpd { get; set; }
        public float ProjectileDistance { get; set; }
        public int SkillID { get; set; }
        public string ModelName { get; set; }
        public string AmmoModelName { get; set; }
	}
}
