/*
 * Rank row with a name ID, an icon, and the Exp total that reaches it.
 */
namespace Gunplay.Data
{
	public class RankData
	{
		public int ID { get; set; }
		public int Name { get; set; }
        public string Icon { get; set; }
		public int Exp { get; set; }
	}
}
