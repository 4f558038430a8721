/*
 * Character attribute ids 0 to 14, explicitly numbered, pairing current and maximum values such as
 * HP.
 */
namespace Gunplay.Data {

	public enum CharAttribute
	{
		HP = 0,
		MaxHP = 1,
		Shield = 2,
		MaxShield = 3,
		RunSpd = 4,
		DmgReduce = 5,
		Atk = 6,
		AtkRange = 7,
		RateOfFire = 8, 
        Ammo = 9,
		MaxAmmo = 10,
		ReloadTime = 11,
		Hit = 12,
		AtkAOE = 13,
		Dodge = 14
	}

}
