/*
 * Enemy row mapping an enemy ID to the CharID of its character data.
 */
namespace Gunplay.Data
{
	public class EnemyData
	{
        public int ID { get; set; }
        public int CharID { get; set; }
	}
}
