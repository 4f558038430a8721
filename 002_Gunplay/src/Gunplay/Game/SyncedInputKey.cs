using UnityEngine;

namespace Gunplay.Game
{
    /// <summary>
    /// 「同步輸入」操作鍵值。
    /// </summary>
    public enum SyncedInputKey : byte
    {
        #region === "實數" 型態的操作鍵值 ===

        /// <summary>
        /// 方向軸輸入：X。
        /// </summary>
        X = 0,

        /// <summary>
        /// 方向軸輸入：Z。
        /// </summary>
        Z = 1,

        #endregion

        #region === "可識別遊戲物件編號" 型態的操作鍵值 ===

        /// <summary>
        /// 開火玩家識別編號。
        /// </summary>
        FIRE_CONTROLLER_ID = 2,

        /// <summary>
        /// 開火目標識別編號。
        /// </summary>
        FIRE_TARGET_ID = 3,

        /// <summary>
        /// 槍口世界座標與朝向。
        /// </summary>
        MUZZLE_POSITION = 4,

        /// <summary>
        /// 槍口世界座標與朝向。
        /// </summary>
        MUZZLE_FACING = 5,

        /// <summary>
        /// 玩家控制單位釋放技能一。
        /// </summary>
        USE_SKILL_1_CONTROLLER_ID = 6,

        /// <summary>
        /// 玩家控制單位釋放技能二。
        /// </summary>
        USE_SKILL_2_CONTROLLER_ID = 7,

        /// <summary>
        /// 玩家控制單位釋放技能三。
        /// </summary>
        USE_SKILL_3_CONTROLLER_ID = 8,

        /// <summary>
        /// 技能施放位置。
        /// </summary>
        USE_SKILL_POSITION = 9,

        /// <summary>
        /// 技能施放正向量。
        /// </summary>
        USE_SKILL_FORWARD = 10,

        /// <summary>
        /// 玩家觸發互動物件編號。
        /// </summary>
        STAKING_ID = 11,
        FireCDFocusEnemy = FIRE_TARGET_ID, PlayerNumber = FIRE_CONTROLLER_ID, // names WeaponInputController uses

        #endregion
    }
}
