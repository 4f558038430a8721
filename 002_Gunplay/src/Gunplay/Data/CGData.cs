/*
 * Base CG record with an ID, an image name and a text string ID; BattlefieldCGData extends it.
 */
using Newtonsoft.Json;
namespace Gunplay.Data
{
	public class CGData
	{
		public string ID { get; set; }
        public string Image { get; set; }
        public int StringID { get; set; }
	}
}
