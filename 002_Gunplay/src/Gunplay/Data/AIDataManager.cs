/*
 * Table of AIData rows keyed by int ID, with all behavior inherited from StaticBase.
 */
namespace Gunplay.Data
{
	public class AIDataManager : CynoFen.StaticBase<int, AIData, AIDataManager>
	{

	}
}
