/*
 * Table of AccessoryPropertyData keyed by string ID, with lookup inherited from StaticBase.
 */
namespace Gunplay.Data
{
	public class AccessoryPropertyDataManager : CynoFen.StaticBase<string, AccessoryPropertyData, AccessoryPropertyDataManager>
	{

	}
}
