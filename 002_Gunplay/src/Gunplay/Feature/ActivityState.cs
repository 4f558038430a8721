/*
 * Drives the activity battlefield screen. On entry it shows the main UI and the activity
 * battlefield UI, then asks the server for the active activities. When the reply arrives, it
 * stores the first stage activity's ID as both the activity ID and the battlefield ID, and hooks
 * up the UI's stage and close callbacks. Picking a stage opens the stage info panel: its fight
 * button loads the game play scene, and its team button switches to the team state after setting
 * fromTeamState. When the team state later returns here, OnEnter reopens that stage's panel from
 * curStageID.
 */
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using System;
using UnityEngine;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.UI;
using Gunplay.Game;

namespace Gunplay.Feature
{
    /// <summary>
    /// 精英戰役
    /// </summary>
    public class ActivityState : FeatureBaseState
    {
        #region Field

        private BattlefieldState battlefieldState;
        private int curStageID;
        /// <summary>
        /// Set just before switching to the team state and cleared once OnEnter reopens the stage
        /// panel, so the panel reopens only once per trip through the team screen.
        /// </summary>
        private bool fromTeamState;
        private Gunplay.UI.ActivityBattlefieldUI ui;

        #endregion Field

        #region Public Constructor

        public ActivityState(ProcessManager pProcessManager) : base(pProcessManager)
        {
        }

        #endregion Public Constructor

        #region Public Method

        public override void OnEnter()
        {
            base.OnEnter();
            UIManager.GetUI("Main/MainUI", UIManager.CanvasTarget.MAIN);
            UIManager.ShowUI("Main/MainUI");

            ui = UIManager.GetUI("WorldWar/ActivityBattlefieldUI", UIManager.CanvasTarget.MAIN) as Gunplay.UI.ActivityBattlefieldUI;
            UIManager.ShowUI("WorldWar/ActivityBattlefieldUI");
            battlefieldState = processManager.GetState(ProcessManager.State.BATTLEFIELD) as BattlefieldState;

            ActivityStatusRequestDTO pTimeLeftRequest = new ActivityStatusRequestDTO(MainData.Instance.UserData);
            // 取得活動資訊
            HTTPHandler.Instance.SendThenReceive<ActivityStatusResponseDTO>(pTimeLeftRequest, (ActivityStatusResponseDTO pTimeLeftResponse) =>
            {
                // Takes the first entry of the ACTIVITY_STAGE list; its ActivityId is used both as
                // the activity ID here and as the battlefield ID passed on below.
                ActivityTime remainingActivity = pTimeLeftResponse.AllActiveActivities[ActivityType.ACTIVITY_STAGE][0];
                BattleData.Instance.SetActivityID(ActivityType.ACTIVITY_STAGE, remainingActivity.ActivityId);

                OnEnterActivityBattlefield(remainingActivity.ActivityId);
            });

            // This check runs right after the request is sent, without waiting for the reply, so
            // the stage panel may open from curStageID before OnEnterActivityBattlefield has run.
            if (fromTeamState)
            {
                OnStageItem(curStageID);
                fromTeamState = false;
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            if (ui != null)
            {
                UIManager.HideUI("WorldWar/ActivityBattlefieldUI");
                // Clears the close callback so the UI no longer points back at this state once it
                // is left; the stage callback stays set until the next OnEnterActivityBattlefield
                // replaces it.
                ui.OnCloseButtonCallback = null;
            }
        }

        #endregion Public Method

        #region Private Method

        private void OnEnterActivityBattlefield(string pBattlefieldID)
        {
            BattleData.Instance.SetBattlefieldID(pBattlefieldID);
            ui.SetBattlefieldID(pBattlefieldID);
            ui.SetTimeUp(BattleData.Instance.WarExpireTime);

            ui.OnStageItemCallback = OnStageItem;
            ui.OnCloseButtonCallback = OnClose;
        }

        // 選關
        private void OnStageItem(int pStageID)
        {
            curStageID = pStageID;
            StageData stageData = StageDataManager.Instance.Find(pStageID);

            var stageInfoUI = UIManager.GetUI("WorldWar/StageInfoUI", UIManager.CanvasTarget.MAIN) as Gunplay.UI.StageInfoUI;
            // The fight callback ignores its own stage argument and starts curStageID, the stage
            // last passed to OnStageItem, with an empty camp task ID.
            stageInfoUI.OnFightCallback = (int pStageID2) => // 進戰
            {
                // Cached models and held objects are released before the scene load, so the forced
                // collection below can reclaim what they held.
                CharService.ClearModelCache();
                GameObjectHolder.Instance.Release();
                BattleData.Instance.SetCampTaskAndStageID(string.Empty, curStageID);

                AsyncLoader.Instance.Load2Scene(MatchData.Instance.GetCurArtSceneName(), BattlefieldState.GAME_PLAY_SCENE);
                //遊戲開始前清一下垃圾
                GC.Collect();
            };
            // 設定隊伍
            stageInfoUI.OnTeamButtonCallback = delegate
            {
                TeamState state = processManager.GetState(ProcessManager.State.TEAM) as TeamState;
                // prevState sends the team state back to ACTIVITY, where OnEnter sees
                // fromTeamState and reopens this stage.
                state.prevState = ProcessManager.State.ACTIVITY;
                fromTeamState = true;
                processManager.ChangeState(ProcessManager.State.TEAM);
            };
            stageInfoUI.SetStageData(stageData);

            UIManager.ShowUI("WorldWar/StageInfoUI");
        }

        private void OnClose()
        {
            processManager.ChangeState(ProcessManager.State.MAIN);
        }

        #endregion Private Method
    }
}
