/*
 * Table of AccessoryProbabilityData keyed by string ID, with lookup inherited from StaticBase.
 */
namespace Gunplay.Data
{
	public class AccessoryProbabilityDataManager : CynoFen.StaticBase<string, AccessoryProbabilityData, AccessoryProbabilityDataManager>
	{

	}
}
