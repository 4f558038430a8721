/*
 * Random stage buff: drop and loop effect names, a skill ID and a Duration.
 */
namespace Gunplay.Data
{
	public class StageRandomBuffData
	{
        public string ID { get; set; }
        public string DropEffects { get; set; }
        public string LoopEffects { get; set; }
        public int SkillID { get; set; }
        public int Duration { get; set; }
	}
}
