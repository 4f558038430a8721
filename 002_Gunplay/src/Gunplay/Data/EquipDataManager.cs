namespace Gunplay.Data
{
	/// <summary>
	/// Table of EquipData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class EquipDataManager : CynoFen.StaticBase<int, EquipData, EquipDataManager>
	{

	}
}
