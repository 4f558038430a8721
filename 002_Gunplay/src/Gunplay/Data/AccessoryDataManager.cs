/*
 * Table of AccessoryData keyed by string ID, with lookup inherited from StaticBase.
 */
namespace Gunplay.Data
{
	public class AccessoryDataManager : CynoFen.StaticBase<string, AccessoryData, AccessoryDataManager>
	{

	}
}
