/*
 * Base of the battle states run by the GamePlay scene's ProcessManager: keeps the manager (for
 * ChangeState and GetState) and gives every state hook an overridable default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JALVEDOR.Library;
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.UI;

namespace Gunplay.Game
{
    public class GameBaseState : IState
    {
        protected ProcessManager processManager;

        public GameBaseState(ProcessManager pProcessManager)
        {
            processManager = pProcessManager;
        }
        public virtual void OnEnter() {}
        public virtual void OnProcess() {}
        public virtual void OnExit()
        {
            Resources.UnloadUnusedAssets();
        }
        public virtual void Dispose() {}

        /// <summary>Shows the stage's dialogs of that type; when they end or are skipped (or the stage has none), hides the
        /// dialog and calls pOnDone.</summary>
        protected void ShowStageDialogs(DialogType pType, Action pOnDone)
        {
            Action done = () =>
            {
                UIManager.HideUI(DialogUI.PREFAB_NAME);
                pOnDone();
            };
            List<DialogData> dialogList = DialogDataManager.Instance.GetDialogDataList(BattleData.Instance.CurStageID, pType);
            if (dialogList.Count == 0)
            {
                done();
                return;
            }

            DialogUI dialogUI = UIManager.GetUI(DialogUI.PREFAB_NAME, UIManager.CanvasTarget.MAIN) as DialogUI;
            dialogUI.SetCurSceneType(DialogUI.SceneType.Gameplay);
            dialogUI.OnSkipButtonCallback = done;
            dialogUI.SetDisplayDialogs(dialogList, done);
            dialogUI.transform.SetAsLastSibling();
            UIManager.ShowUI(dialogUI);
        }
    }
}
