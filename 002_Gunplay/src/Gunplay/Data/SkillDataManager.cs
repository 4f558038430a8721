namespace Gunplay.Data
{
	/// <summary>
	/// Table of SkillData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class SkillDataManager : CynoFen.StaticBase<int, SkillData, SkillDataManager>
	{

	}
}
