/*
 * Static definition of an accessory: localized name and description int IDs, an icon, a quality,
 * and the property IDs it can generate, which CustomStringArrayConverter converts into an array.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
using UnityEngine;
namespace Gunplay.Data
{
	public class AccessoryData
	{
        public string ID { get; set; }
        public int Name { get; set; }
        public int Description { get; set; }
        public string Icon { get; set; }
        public int Quality { get; set; }

		[JsonConverter(typeof(CustomStringArrayConverter))]
		public string[] GeneratedProperties { get; set; }
	}
}
