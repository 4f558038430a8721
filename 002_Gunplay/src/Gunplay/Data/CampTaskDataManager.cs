namespace Gunplay.Data
{
	/// <summary>
	/// Table of CampTaskData keyed by string ID, with lookup inherited from StaticBase.
	/// </summary>
	public class CampTaskDataManager : CynoFen.StaticBase<string, CampTaskData, CampTaskDataManager>
	{

	}
}
