/*
 * A message shown by UIManager.SystemLogUI. SystemManger keeps the messages shown in this match by
 * key, so callers can avoid showing one twice; IdleState clears it when the battle starts and
 * callers remove a key when its message may be shown again.
 */
using System.Collections.Generic;

namespace Gunplay.Game
{
    public class SystemMessage
    {
        public static Dictionary<VIM_KEY, SystemMessage> SystemManger = new Dictionary<VIM_KEY, SystemMessage>();

        public string Message { get; private set; }
        public float ShowTime { get; private set; }

        public SystemMessage(string pMessage, float pShowTime)
        {
            Message = pMessage;
            ShowTime = pShowTime;
        }
    }
}
