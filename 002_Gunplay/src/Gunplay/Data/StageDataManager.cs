namespace Gunplay.Data
{
	/// <summary>
	/// Table of StageData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class StageDataManager : CynoFen.StaticBase<int, StageData, StageDataManager>
	{

	}
}
