/*
 * Mail template whose title, sender and content are localization string IDs, with reward IDs that
 * CustomStringArrayConverter converts into an array.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
namespace Gunplay.Data
{
	public class MailData
	{
        public int ID;
        public int Icon;
        public int Title;
        public int Sender;
        public int Content;
		
		[JsonConverter(typeof(CustomStringArrayConverter))]
		public string[] Rewards;

		/// <summary>
		/// Each text property asks LocalizationManager on every read, and nothing is cached here.
		/// </summary>
		public string TitleText
		{
			get
			{
                return LocalizationManager.Instance.GetLocalizedString(Title);
			}
		}

		public string SenderText
		{
			get
			{
                return LocalizationManager.Instance.GetLocalizedString(Sender);
			}
		}

		public string ContentText
		{
			get
			{
                return LocalizationManager.Instance.GetLocalizedString(Content);
			}
		}
	}
}
