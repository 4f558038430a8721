/*
 * Entered on a win: shows the stage's post-battle dialog, then goes to the result. When the idle
 * state still has a performance to play (IdleState.DialogType: the bomb of SEND_BOMB) it goes back
 * to IDLE, which plays it and then shows the result.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.UI;

namespace Gunplay.Game
{
    public class PostBattleDialogState : GameBaseState
    {
        public PostBattleDialogState(ProcessManager pProcessManager) : base(pProcessManager) { }

        public override void OnEnter()
        {
            List<DialogData> dialogList = DialogDataManager.Instance.GetDialogDataList(BattleData.Instance.CurStageID, DialogType.PostBattle);
            if (dialogList.Count == 0)
            {
                OnDialogDone();
                return;
            }

            DialogUI dialogUI = UIManager.GetUI(DialogUI.PREFAB_NAME, UIManager.CanvasTarget.MAIN) as DialogUI;
            dialogUI.SetCurSceneType(DialogUI.SceneType.Gameplay);
            dialogUI.OnSkipButtonCallback = OnDialogDone;
            dialogUI.SetDisplayDialogs(dialogList, OnDialogDone);
            dialogUI.transform.SetAsLastSibling();
            UIManager.ShowUI(dialogUI);
        }

        private void OnDialogDone()
        {
            UIManager.HideUI(DialogUI.PREFAB_NAME);
            IdleState idleState = processManager.GetState(ProcessManager.State.IDLE) as IdleState;
            processManager.ChangeState(idleState.DialogType ? ProcessManager.State.IDLE : ProcessManager.State.GAME_RESULT);
        }
    }
}
