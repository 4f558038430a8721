/*
 * Client-wide event identifiers valued 0 to 4 in declaration order. Inserting a member shifts
 * every later value.
 */
namespace Gunplay.Feature
{
    /// <summary>
    /// 遊戲事件常數定義。
    /// </summary>
    public enum MainEvent
    {
        UPDATE_CURRENCIES, // 更新貨幣數量
        RECEIVE_MAIL, // 收到郵件
        UPDATE_PLAYER_INFO, // 更新玩家個人資訊
        UPDATE_PLAYER_NAME, // 更新玩家名稱
        PERSONAL_TASK_UI_CLOSE, // 個人任務 UI 關閉
    }
}
