namespace Gunplay.Data
{
	/// <summary>
	/// Table of BattlefieldEffectData keyed by string ID, with lookup inherited from StaticBase.
	/// </summary>
	public class BattlefieldEffectDataManager : CynoFen.StaticBase<string, BattlefieldEffectData, BattlefieldEffectDataManager>
	{

	}
}
