/*
 * CGData extended with the ID of the battlefield it belongs to.
 */
namespace Gunplay.Data
{
	public class BattlefieldCGData : CGData
	{
        public string BattlefieldID { get; set; }
	}
}
