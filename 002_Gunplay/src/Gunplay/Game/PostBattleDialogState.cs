/*
 * Entered on a win: shows the stage's post-battle dialog, then goes to the result. When the idle
 * state still has a performance to play (IdleState.DialogType: the bomb of SEND_BOMB) it goes back
 * to IDLE, which plays it and then shows the result.
 */
using Gunplay.Data;

namespace Gunplay.Game
{
    public class PostBattleDialogState : GameBaseState
    {
        public PostBattleDialogState(ProcessManager pProcessManager) : base(pProcessManager) { }

        public override void OnEnter()
        {
            ShowStageDialogs(DialogType.PostBattle, () =>
            {
                IdleState idleState = processManager.GetState(ProcessManager.State.IDLE) as IdleState;
                processManager.ChangeState(idleState.DialogType ? ProcessManager.State.IDLE : ProcessManager.State.GAME_RESULT);
            });
        }
    }
}
