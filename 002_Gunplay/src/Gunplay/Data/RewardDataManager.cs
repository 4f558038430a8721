namespace Gunplay.Data
{
	/// <summary>
	/// Table of RewardData keyed by string ID, with lookup inherited from StaticBase.
	/// </summary>
	public class RewardDataManager : CynoFen.StaticBase<string, RewardData, RewardDataManager>
	{

	}
}
