/*
 * War data table keyed by string ID; it adds nothing to its base.
 */
namespace Gunplay.Data
{
	public class WarDataManager : CynoFen.StaticBase<string, WarData, WarDataManager>
	{
	}
}
