/*
 * Defines one battlefield: localized name and description IDs, a story reference, a type, a map
 * position, and for each of the two camps its attack stage IDs plus interfere and supply task IDs.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
using System;
namespace Gunplay.Data
{
	public class BattlefieldData
	{
        public string ID { get; set; }
        public int Name { get; set; }
        public int Description { get; set; }
        public string LastStory { get; set; }
        public int Type { get; set; }
        public float PosX { get; set; }
        public float PosY { get; set; }

		/// <summary>
		/// The Camp0 and Camp1 groups mirror each other, but the completion check in
		/// BattlefieldDataManager reads only Camp0AttackStages.
		/// </summary>
		[JsonConverter(typeof(CustomIntArrayConverter))]
		public int[] Camp0AttackStages { get; set; }
        public string Camp0InterfereTaskID { get; set; }
        public string Camp0SupplyTaskID { get; set; }

		[JsonConverter(typeof(CustomIntArrayConverter))]
		public int[] Camp1AttackStages { get; set; }
        public string Camp1InterfereTaskID { get; set; }
        public string Camp1SupplyTaskID { get; set; }
	}
}
