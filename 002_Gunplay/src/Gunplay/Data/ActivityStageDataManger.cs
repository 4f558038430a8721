/*
 * Table of ActivityStageData keyed by string ID, with lookup inherited from StaticBase.
 */
namespace Gunplay.Data
{
	public class ActivityStageDataManger : CynoFen.StaticBase<string, ActivityStageData, ActivityStageDataManger>
	{

	}
}
