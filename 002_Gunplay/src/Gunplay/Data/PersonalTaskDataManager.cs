namespace Gunplay.Data
{
	/// <summary>
	/// Table of PersonalTaskData keyed by string ID, with lookup inherited from StaticBase.
	/// </summary>
	public class PersonalTaskDataManager : CynoFen.StaticBase<string, PersonalTaskData, PersonalTaskDataManager>
	{

	}
}
