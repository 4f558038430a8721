/*
 * Ending row linking a CG ID to a dialog ID.
 */
using Newtonsoft.Json;
namespace Gunplay.Data
{
	public class EndingData
	{
		public string ID { get; set; }
        public string CGID { get; set; }
        public string DialogID { get; set; }
	}
}
