/*
 * Activity definition with a description ID, open and close times kept as raw strings, and an int
 * array of stage IDs.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
namespace Gunplay.Data
{
	public class ActivityStageData
	{
        public string ID { get; set; }
        public int Description { get; set; }
        public string OpenTime { get; set; }
        public string CloseTime { get; set; }

		[JsonConverter(typeof(CustomIntArrayConverter))]
		public int[] Stages { get; set; }
	}
}
