namespace Gunplay.Data
{
	/// <summary>
	/// Table of EnemyData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class EnemyDataManager : CynoFen.StaticBase<int, EnemyData, EnemyDataManager>
	{

	}
}
