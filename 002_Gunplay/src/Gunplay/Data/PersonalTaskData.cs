/*
 * Personal task: a description ID, a TaskCondition with a threshold value, an Aims string, and a
 * reward ID.
 */
namespace Gunplay.Data
{
	public class PersonalTaskData
	{
		public string ID { get; set; }
		public int Description { get; set; }
        public TaskCondition Condition { get; set; }
		public int ThresholdValue { get; set; }
		public string Aims { get; set; }
		public string RewardID { get; set; }
	}
}
