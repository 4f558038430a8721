/*
 * Character definition: model name, gender, max HP, run speed, three active skill IDs, an AI ID
 * and AI mode, and weapon and equip IDs.
 */
using TrueSync;

namespace Gunplay.Data
{
	public class CharData
	{
        public int ID { get; set; }
        public string ModelName { get; set; }
        public int Gender { get; set; }
        public int MaxHP { get; set; }
        /// <summary>
        /// FP is TrueSync's fixed-point number type, whose arithmetic gives the same results on
        /// every machine.
        /// </summary>
        public FP RunSpd { get; set; }
        public int ActiveSkill1 { get; set; }
        public int ActiveSkill2 { get; set; }
        public int ActiveSkill3 { get; set; }
        public int AI { get; set; }
        public string AIMode { get; set; }
        public int WeaponID { get; set; }
        public int EquipID { get; set; }
	}
}
