namespace Gunplay.Data
{
	/// <summary>
	/// Table of CharData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class CharDataManager : CynoFen.StaticBase<int, CharData, CharDataManager>
	{

	}
}
