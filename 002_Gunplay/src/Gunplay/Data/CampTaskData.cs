/*
 * Camp task definition: a description ID, stage IDs, a threshold value, and a list of battlefield
 * effect IDs in RandomBattlefieldEffects.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
namespace Gunplay.Data
{
	public class CampTaskData
	{
        public string ID { get; set; }
		public int Description { get; set; }

		[JsonConverter(typeof(CustomIntArrayConverter))]
		public int[] Stages { get; set; }

        public int ThresholdValue { get; set; }

		[JsonConverter(typeof(CustomStringArrayConverter))]
		public string[] RandomBattlefieldEffects { get; set; }
	}
}
