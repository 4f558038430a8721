/*
 * Reward row holding a reward type code, a resource ID and an amount.
 */
namespace Gunplay.Data
{
	public class RewardData
	{
		public string ID;
        public int RewardType;
        public string ResourceID;
        public int RewardAmount;
	}
}
