/*
 * Config table keyed by string. The constants below hold row IDs to pass as keys, so each name is
 * spelled in one place.
 */
namespace Gunplay.Data
{
	public class ConfigDataManager : CynoFen.StaticBase<string, ConfigData, ConfigDataManager>
	{
        public const string WEAPON_TYPE6_EFFECT = "Weapon_Type6_Effect";
        public const string WEAPON_TYPE8_EFFECT = "Weapon_Type8_Effect";
        public const string HELICOPTER_SOUND_RANGE = "Helicopter_Sound_Range";
    }
}
