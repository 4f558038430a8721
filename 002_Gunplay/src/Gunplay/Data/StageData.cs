/*
 * Defines one stage: name, description and last story IDs, a GameMode, Value1 and Value2,
 * StageTime, map and setup names, experience, reward IDs, a score, a drop buff, a maximum player
 * count and a BGM name.
 */
using EvtaRio.Library;
using Newtonsoft.Json;

namespace Gunplay.Data
{
	public class StageData
	{
		public int ID { get; set; }
		public int Name { get; set; }
        public int Description { get; set; }
        public int LastStory { get; set; }
        public GameMode StageType { get; set; }
        public int Value1 { get; set; }
        public int Value2 { get; set; }
        public int StageTime { get; set; }
        public string Map { get; set; }
        public string StageSetUp { get; set; }
        public int Exp { get; set; }
		
		/// <summary>
		/// Rewards holds reward ID strings, which CustomStringArrayConverter converts into an
		/// array.
		/// </summary>
		[JsonConverter(typeof(CustomStringArrayConverter))]
		public string[] Rewards { get; set; }

        public int Score { get; set; }
        public string DropBuff { get; set; }
        public int MaxPlayers { get; set; }
        public string BGM { get; set; }
	}
}
