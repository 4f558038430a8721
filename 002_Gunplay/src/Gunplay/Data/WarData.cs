/*
 * War definition: a description ID, lists of battlefield and personal task IDs, mail IDs for a
 * win, loss or draw, rank reward IDs, the names of both camps, and a CloseTime string.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
namespace Gunplay.Data
{
	public class WarData
	{
        public string ID { get; set; }
        public int Description { get; set; }

		[JsonConverter(typeof(CustomStringArrayConverter))]
		public string[] Battlefields { get; set; }

		[JsonConverter(typeof(CustomStringArrayConverter))]
		public string[] PersonalTasks { get; set; }

        public int WinMail { get; set; }
        public int LoseMail { get; set; }
        public int DrawMail { get; set; }

		/// <summary>
		/// RankReward is converted into int IDs, matching the int keys of RankRewardDataManager.
		/// </summary>
		[JsonConverter(typeof(CustomIntArrayConverter))]
		public int[] RankReward { get; set; }

		public int Camp0Name { get; set; }
        public int Camp1Name { get; set; }
        public string CloseTime { get; set; }
	}
}
