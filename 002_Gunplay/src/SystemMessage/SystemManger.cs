/*
 * Files that import the SystemMessage namespace name the shown-message table SystemManger directly;
 * it is the table Gunplay.Game.SystemMessage.SystemManger holds.
 */
namespace SystemMessage
{
    public static class SystemManger
    {
        public static bool ContainsKey(VIM_KEY pKey)
        {
            return Gunplay.Game.SystemMessage.SystemManger.ContainsKey(pKey);
        }

        public static bool Remove(VIM_KEY pKey)
        {
            return Gunplay.Game.SystemMessage.SystemManger.Remove(pKey);
        }
    }
}
