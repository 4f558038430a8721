/*
 * Declares game mode camps, battle results and battle event codes. WorldWarCamp is byte-backed, so
 * its values must fit 0 to 255. GameplayCamp, GameResult and GameEvent are int-backed, and
 * GameEvent uses explicit, gapped values. Any code that stores or sends these numbers depends on
 * the values staying as declared.
 */
using UnityEngine;

namespace Gunplay.Game
{
    #region === 遊戲模式 ===

    // 陣營編號: 雨城戰 - 土司村戰 - 戰車反擊戰 - 封鎖線 - 集裝站爭奪戰
    public enum WorldWarCamp : byte
    {
        CAMP_BLUE,      //藍營
        CAMP_RED,       //紅營
        /// <summary>
        /// Value 2, equal to the number of real camps declared above it.
        /// </summary>
        CAMP_MAX,       //最大營數
        /// <summary>
        /// 255 is the largest byte value and lies outside the 0 to 2 range used by real camps and
        /// CAMP_MAX.
        /// </summary>
        NONE = 255
    }

    // 陣營: 雨城戰 - 土司村戰 - 戰車反擊戰 - 封鎖線 - 集裝站爭奪戰
    public enum GameplayCamp
    {
        PlayerCamp, // 玩家陣營
        EnemyCamp, // 敵對陣營
        SelfCamp = PlayerCamp, A = PlayerCamp, // names TrueSyncHolder and ControllerUI use
        /// <summary>
        /// The explicit 9 leaves values 2 to 8 unused between the real camps and None.
        /// </summary>
        None = 9, // 無
    }

    /// <summary>
    /// 戰鬥勝負結果。
    /// </summary>
    public enum GameResult
    {
        /// <summary>
        /// 戰鬥失敗。
        /// </summary>
        LOSE,
        /// <summary>
        /// 戰鬥勝利。
        /// </summary>
        WIN
    }

    #endregion

    #region === 遊戲事件 ===
    /// <summary>
    /// Explicit values group the codes into ranges 100 to 200, 1000 to 1020 and 2000 to 2004. A new
    /// member needs an explicit unused value so it does not collide with an existing code.
    /// </summary>
    public enum GameEvent
    {
        #region === Battle 事件 ===
        SPAWN_MODEL_DONE = 100, //場景建立完成
        ON_SECOND_SCENE_LOADED = 101, //場景載入後有一秒延遲
        ALL_RESOURCES_LOADED = 200, //所有資源載入完成後呼叫
        COLLISION = 1000, //碰撞
        LOCAL_PLAYER_ENTER_STAKING_RANGE = 1001, //地方角色進入 Staking 寶箱範圍
        LOCAL_PLAYER_EXIT_STAKING_RANGE = 1002, //地方角色離開 Staking 寶箱範圍
        LOCAL_PLAYER_ENTER_BANNER_RANGE = 1003, //地方角色進入 Banner 旗桿寶箱範圍
        LOCAL_PLAYER_EXIT_BANNER_RANGE = 1004, //地方角色離開 Banner 旗桿寶箱範圍
        LOCAL_PLAYER_ENTER_VEHICLE_RANGE = 1005, //地方角色進入車子範圍
        LOCAL_PLAYER_EXIT_VEHICLE_RANGE = 1006, //地方角色離開車子範圍
        PLAYER_FIRED = 1007, //玩家開火
        PLAYER_REVIVE_IN_VIEW = 1008, //玩家復活
        LOCAL_PLAYER_ENTER_VEHICLE = 1009, //地方角色進入車子
        PUT_DOWN_HOSTAGE = 1010, //放下人質
        DEATHMATCH_WIN = 1011, //死鬥遊戲勝利
        CHECK_GAME_ACCUMULATED_SCORE = 1012, //遊戲分數有變化
        GAME_TIME_UP = 1013, //遊戲時間到
        GAME_PLAY_WIN = 1014, //遊戲勝利
        GAME_PLAY_LOSE = 1015, //遊戲失敗
        GAME_PLAY_ENEMY_DEAD = 1016, //敵人死亡
        GAME_GET_BANNER = 1017, //奪得旗桿
        GAME_ESCORT_TARGET_ARRIVAL = 1018, //護送目標到達
        GAME_PLAY_FIRE_MISS = 1019, //射擊失誤
        GAME_PLAY_FIND_ERROR = 1020, //錯誤尋找
        CHANGED_CONTROL_PLAYER = 2000, //操作角色交換
        CHECK_ELECTR_TOWER = 2001, //檢查高壓電塔
        CHECK_BOSS = 2002, //檢查boss
        GAME_PLAY_TIME_ALARM = 2003, //時間快到的警告
        GAME_START = 2004, //遊戲開始
        #endregion
    }
    #endregion
}
