/*
 * Shows the stage's pre-battle dialog, then the stage tutorial, then goes to IDLE. Skipping the
 * dialog goes straight on to the tutorial.
 */
using Gunplay.Data;
using Gunplay.Feature;

namespace Gunplay.Game
{
    public class PreBattleDialogState : GameBaseState
    {
        public PreBattleDialogState(ProcessManager pProcessManager) : base(pProcessManager) { }

        public override void OnEnter()
        {
            ShowStageDialogs(DialogType.PreBattle, () =>
            {
                TutorialService.ShowStageTutorial(BattleData.Instance.CurStageID, () =>
                {
                    processManager.ChangeState(ProcessManager.State.IDLE);
                });
            });
        }
    }
}
