namespace Gunplay.Data
{
	/// <summary>
	/// Table of StageRandomBuffData keyed by string ID, with lookup inherited from StaticBase.
	/// </summary>
	public class StageRandomBuffDataManager : CynoFen.StaticBase<string, StageRandomBuffData, StageRandomBuffDataManager>
	{

	}
}
