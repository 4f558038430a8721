/*
 * Classifies camp bytes: 0 is the player camp, 1 the enemy camp and 9 no camp.
 */
namespace Gunplay.Game
{
    public class GameCamp
    {
        /// <summary>
        /// Every value other than 0, including 9, maps to 0.
        /// </summary>
        public static byte InvCamp(byte camp)
        {
            if (camp == 0) return 1;
            else return 0;
        }

        public static bool IsNoneCamp(byte camp)
        {
            if (camp == 9) return true;
            else return false;
        }

        public static bool IsPlayerCamp(byte camp)
        {
            if (camp == 0) return true;
            else return false;
        }

        public static bool IsEnemyCamp(byte camp)
        {
            if (camp == 1) return true;
            else return false;
        }
    }
}
