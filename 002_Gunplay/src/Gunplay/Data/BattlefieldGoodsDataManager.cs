namespace Gunplay.Data
{
	/// <summary>
	/// Table of BattlefieldGoodsData keyed by string ID, with lookup inherited from StaticBase.
	/// </summary>
	public class BattlefieldGoodsDataManager : CynoFen.StaticBase<string, BattlefieldGoodsData, BattlefieldGoodsDataManager>
	{

	}
}
