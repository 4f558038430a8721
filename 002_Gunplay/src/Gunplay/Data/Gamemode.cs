/*
 * Game mode ids start at 1, not 0, and each later mode is one more than the one above it, so
 * DEATHMATCH is 4 and KILL_BOSS is 15. A default-initialised GameMode is 0, which matches no named
 * mode.
 */
namespace Gunplay.Data
{
    public enum GameMode
    {
        HIJACKED_LEADERS = 1,   // ————小队领袖绑架游戏
        HIJACKED_NUMBER,	    // ————小队人数绑架游戏
        SEND_BOMB,              // ————送炸弹游戏
        DEATHMATCH,             // ————死亡竞赛
        LIMITED_TIME,           // ————时间限制游戏
        CHAOS,                  // ————混战
        KING_OF_THE_HILL,       // ————小山之王                 【小山之王】
        ACCUMULATED_SCORE,      // ————累积分数                 【血战到底】
        TURRET_DEFENSE,         // ————炮塔防御
        GUISE_LEADER,           // ————伪装吸收游戏
        ESCORT_LEADER,          // ————护送劫持
        ESCAPE,                 // ————逃跑                    【逃离】
        ELECTRIC_TOWER,         // ————电塔游戏                 【电塔战】
        FIND_TREASURE,          // ————找宝箱
        KILL_BOSS               // ————杀死BOSS                 【BOSS围剿】
    }
}
