/*
 * Message set for a special stage: a name, stage target and mission message IDs, and a VIMs string
 * array.
 */
using EvtaRio.Library;
using Newtonsoft.Json;
namespace Gunplay.Data
{
	public class SpecialStageMessageData
	{
        public int ID { get; set; }
		public int Name { get; set; }
        public int StageTargetID { get; set; }
        public int MissionMessageID { get; set; }
		
		[JsonConverter(typeof(CustomStringArrayConverter))]
		public string[] VIMs { get; set; }
	}
}
