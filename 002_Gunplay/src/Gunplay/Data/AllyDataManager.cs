namespace Gunplay.Data
{
	/// <summary>
	/// Table of AllyData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class AllyDataManager : CynoFen.StaticBase<int, AllyData, AllyDataManager>
	{

	}
}
