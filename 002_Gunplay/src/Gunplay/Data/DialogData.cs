/*
 * One dialog line: stage, type code, speaker name ID, portrait, a Side code, and a text string ID.
 */
using System;
namespace Gunplay.Data
{
	public class DialogData
	{
		public string ID { get; set; }
		public int StageID { get; set; }
		public int Type { get; set; }
		public int Name { get; set; }
        public string Portrait { get; set; }
        public int Side { get; set; }
		public int StringID { get; set; }
	}
}
