/*
 * Weapon data table, keyed by int rather than string ID; it adds nothing to its base.
 */
namespace Gunplay.Data
{
	public class WeaponDataManager : CynoFen.StaticBase<int, WeaponData, WeaponDataManager>
	{
	}
}
