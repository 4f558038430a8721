namespace Gunplay.Data
{
	/// <summary>
	/// Table of SpecialStageMessageData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class SpecialStageMessageDataManager : CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>
	{

	}
}
