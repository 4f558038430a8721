/*
 * Pauses the battle, shows the stage's pre-battle dialog, then the stage tutorial, then goes to IDLE. Skipping the
 * dialog goes straight on to the tutorial.
 */
using Gunplay.Data;
using Gunplay.Feature;
using UnityEngine;

namespace Gunplay.Game
{
    public class PreBattleDialogState : GameBaseState
    {
        public PreBattleDialogState(ProcessManager pProcessManager) : base(pProcessManager) { }

        public override void OnEnter()
        {
            // The battle waits, its clock too, until the mission screen that IDLE shows closes (IdleState sets the scale back to 1).
            Time.timeScale = 0;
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
