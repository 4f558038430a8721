/*
 * Vehicle data table keyed by string ID; it adds nothing to its base.
 */
namespace Gunplay.Data
{
	public class VehicleDataManager : CynoFen.StaticBase<string, VehicleData, VehicleDataManager>
	{
	}
}
