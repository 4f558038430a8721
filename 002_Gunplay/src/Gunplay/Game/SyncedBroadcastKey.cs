using UnityEngine;

namespace Gunplay.Game
{
    /// <summary>
    /// 「同步廣播」訊息鍵值。
    /// </summary>
    public enum SyncedBroadcastKey : byte
    {
        #region === "可識別角色編號" 型態的訊息鍵值 ===

        /// <summary>
        /// 本機端角色。
        /// </summary>
        LOCAL_CHARACTER = 100,

        #endregion

        #region === "可識別角色編號" 型態的訊息鍵值 ===

        /// <summary>
        /// 已就緒玩家。
        /// </summary>
        PLAYERS_READY = 101,

        /// <summary>
        /// 已死亡玩家。
        /// </summary>
        PLAYER_DEAD = 102,

        /// <summary>
        /// 復活玩家識別編號。
        /// </summary>
        PLAYER_REVIVE_ID = 103,

        /// <summary>
        /// 復活玩家位置。
        /// </summary>
        PLAYER_REVIVE_POSITION = 104,

        #endregion
    }
}
