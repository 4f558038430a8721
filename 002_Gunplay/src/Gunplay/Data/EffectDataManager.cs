namespace Gunplay.Data
{
	/// <summary>
	/// Table of EffectData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class EffectDataManager : CynoFen.StaticBase<int, EffectData, EffectDataManager>
	{

	}
}
