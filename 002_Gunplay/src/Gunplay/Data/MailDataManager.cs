namespace Gunplay.Data
{
	/// <summary>
	/// Table of MailData keyed by int ID, with lookup inherited from StaticBase.
	/// </summary>
	public class MailDataManager : CynoFen.StaticBase<int, MailData, MailDataManager>
	{

	}
}
