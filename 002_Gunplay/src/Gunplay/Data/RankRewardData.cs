/*
 * Rank reward row holding a name ID and a Mail ID.
 */
namespace Gunplay.Data
{
	public class RankRewardData
	{
        public int ID;
        public int Name;
        public int Mail;
	}
}
