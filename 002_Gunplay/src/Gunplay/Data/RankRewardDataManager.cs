namespace Gunplay.Data
{
	/// <summary>
	/// Table of RankRewardData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class RankRewardDataManager : CynoFen.StaticBase<int, RankRewardData, RankRewardDataManager>
	{

	}
}
