/*
 * Defines a battlefield effect: the reason it starts, its type, duration, range, camp, target and
 * property codes, and a multiplier. The nested enums name LaunchReason and PropertyType codes,
 * while the fields themselves stay plain ints.
 */
namespace Gunplay.Data
{
	public class BattlefieldEffectData
	{
        public string ID { get; set; }
        public int EffectDesc { get; set; }
        public int EffectLaunchReason { get; set; }
        public int EffectType { get; set; }
        public int DurationTime { get; set; }
        public int AffectRangeType { get; set; }

        public int AffectCampType { get; set; }
        public int AffectTargetType { get; set; }
        public int AffectPropertyType { get; set; }

        /// <summary>
        /// Multiple is the only float here; every other field is an int code or an ID.
        /// </summary>
        public float Multiple { get; set; }
   
        public enum LaunchReason
        {
			PersonalBuff = 0,
            CampBuff = 1,
            SupplyTask = 2,
            InterfereTask = 3
        }

		public enum PropertyType
		{
			Score = 0,
            Coin = 1,
            Exp = 2,
            ATK = 3,
            MaxHP = 4
		}
	}
}
