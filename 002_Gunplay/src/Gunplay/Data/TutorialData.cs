/*
 * One tutorial step: a stage, an auto-trigger ID, a phase, a text string ID, and a rectangle given
 * by position and size in floats.
 */
namespace Gunplay.Data
{
	public class TutorialData
	{
        public string ID { get; set; }
        public int StageID { get; set; }
        public string AutoTriggerID { get; set; }
        public int Phase { get; set; }
        public int StringID { get; set; }
        public float PosX { get; set; }
        public float PosY { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
	}
}
