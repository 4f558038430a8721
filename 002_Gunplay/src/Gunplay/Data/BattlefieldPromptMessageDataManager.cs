namespace Gunplay.Data
{
	/// <summary>
	/// Table of BattlefieldPromptMessageData keyed by string ID, with lookup inherited from
	/// StaticBase.
	/// </summary>
	public class BattlefieldPromptMessageDataManager : CynoFen.StaticBase<string, BattlefieldPromptMessageData, BattlefieldPromptMessageDataManager>
	{

	}
}
