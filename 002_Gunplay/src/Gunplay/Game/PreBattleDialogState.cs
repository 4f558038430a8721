/*
 * Shows the stage's pre-battle dialog, then the stage tutorial, then goes to IDLE. Skipping the
 * dialog goes straight on to the tutorial.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.UI;

namespace Gunplay.Game
{
    public class PreBattleDialogState : GameBaseState
    {
        public PreBattleDialogState(ProcessManager pProcessManager) : base(pProcessManager) { }

        public override void OnEnter()
        {
            List<DialogData> dialogList = DialogDataManager.Instance.GetDialogDataList(BattleData.Instance.CurStageID, DialogType.PreBattle);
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
            TutorialService.ShowStageTutorial(BattleData.Instance.CurStageID, () =>
            {
                processManager.ChangeState(ProcessManager.State.IDLE);
            });
        }
    }
}
