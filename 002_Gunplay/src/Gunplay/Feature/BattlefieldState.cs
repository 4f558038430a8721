/*
 * Runs the battlefield screen flow. On entry it plays the battlefield's CG and, when it ends,
 * either shows the battlefield UI or, while the FirstStagePassed pref is false, skips the UI and
 * starts camp 0's first attack stage directly. Picking a stage from the battlefield UI stores
 * curStageID and curCampTaskID and opens the stage info panel. The fight button goes through a
 * material-cap confirmation before releasing caches and loading the game play scene; the team
 * button hands off to the team state. On return from the team state the stored stage is reopened,
 * and OnExit hides the panels and removes the handlers added to them.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Game;
using Gunplay.UI;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using System;
using UnityEngine;
using CynoFen;

namespace Gunplay.Feature
{
    /// <summary>
    /// 戰場流程狀態
    /// </summary>
    public class BattlefieldState : FeatureBaseState
    {
        #region Field

        /// <summary>
        /// Passed to the scene loader as the target scene; ActivityState loads the same constant.
        /// </summary>
        public const string GAME_PLAY_SCENE = "GamePlay";
        private const int CHAT_TEXT_ROW_AMOUNT = 10;
        private const int CHAT_TEXT = 90839;
        private const int MATERIAL_REACHES_MAX_WARNING_TEXT = 90846; // 養成材料已達上限

        private BattlefieldUI battlefieldUI;
        private StageInfoUI stageInfoUI;
        private BattlefieldChannelUI battlefieldChannelUI;
        private string curCampTaskID;
        private int curStageID;
        /// <summary>
        /// Set by OnTeamButton and read only in ShowBattlefieldUI, so the stage panel is reopened
        /// only when entry takes the FirstStagePassed path that shows the battlefield UI.
        /// </summary>
        private bool fromTeamState;

        #endregion Field

        #region Public Constructor

        public BattlefieldState(ProcessManager pProcessManager) : base(pProcessManager)
        {
        }

        #endregion Public Constructor

        #region Public Method

        public override void OnEnter()
        {
            //播放動畫
            CGService.ShowBattlefieldCG(BattleData.Instance.CurBattlefieldID, () =>
            {
                bool FirstStagePassed = PlayerPrefsManager.GetKey<bool>("FirstStagePassed");
                if (FirstStagePassed)
                {
                    ShowBattlefieldUI();
                }
                else
                {
                    //撈取關卡ID
                    BattlefieldData battlefieldData = BattlefieldDataManager.Instance.Find(BattleData.Instance.CurBattlefieldID);
                    // With no camp task set, OnFightButton runs the material check and loads the
                    // game play scene for this first attack stage without showing the battlefield
                    // UI.
                    curStageID = battlefieldData.Camp0AttackStages[0];
                    curCampTaskID = string.Empty;
                    OnFightButton(curStageID);
                }
            });
        }

        public override void OnExit()
        {
            base.OnExit();
            if (battlefieldUI != null)
            {
                UIManager.HideUI("WorldWar/BattlefieldUI");
                // These handlers were added with +=, so they must be removed here; otherwise each
                // new entry would subscribe them again and one press would call them more than
                // once.
                battlefieldUI.OnBackButtonCallback -= OnBackButton;
                battlefieldUI.OnStageItemCallback -= OnStageItem;
            }
            if (stageInfoUI != null)
            {
                UIManager.HideUI("WorldWar/StageInfoUI");
                // The stage info handlers were assigned with = in OnStageItem; removing them
                // leaves the panel with no handler from this state.
                stageInfoUI.OnFightCallback -= OnFightButton;
                stageInfoUI.OnTeamButtonCallback -= OnTeamButton;
            }
            if (battlefieldChannelUI != null)
            {
                UIManager.HideUI("WorldWar/BattlefieldChannelUI");
            }
        }
        #endregion Public Method

        #region Private Method

        private void ShowBattlefieldUI()
        {
            battlefieldUI = UIManager.GetUI("WorldWar/BattlefieldUI", UIManager.CanvasTarget.MAIN) as BattlefieldUI;
            battlefieldUI.OnBackButtonCallback += OnBackButton;
            battlefieldUI.OnStageItemCallback += OnStageItem;

            battlefieldUI.SetBattlefieldID(BattleData.Instance.CurActivityID, BattleData.Instance.CurBattlefieldID);

            UIManager.ShowUI("WorldWar/BattlefieldUI");
            
            // 取得最新留言
            BattleData.Instance.latestMessageTickDict[BattleData.Instance.CurBattlefieldID] = BattleData.Instance.MessageList[0].TimeTicks; 

            // 由隊伍頁返回戰場頁之選關流程
            if (fromTeamState)
            {
                // Reopens the stage and camp task stored before the switch to the team state, then
                // clears the flag so later entries show only the battlefield UI.
                OnStageItem(curStageID, curCampTaskID);
                fromTeamState = false;
            }
        }

        private void OnBackButton()
        {
            processManager.ChangeState(ProcessManager.State.WORLD_WAR);
        }

        // 選關
        private void OnStageItem(int pStageID, string pCampTaskID)
        {
            Debug.Log("Select StageID: " + pStageID + ", CampTaskID: " + pCampTaskID);
            curStageID = pStageID;
            curCampTaskID = pCampTaskID;

            StageData stageData = StageDataManager.Instance.Find(pStageID);

            stageInfoUI = UIManager.GetUI("WorldWar/StageInfoUI", UIManager.CanvasTarget.MAIN) as StageInfoUI;
            // Assigning with = replaces whatever fight handler the panel held before, so only this
            // state's handler runs.
            stageInfoUI.OnFightCallback = OnFightButton;

            stageInfoUI.SetStageData(stageData);

            // 設定隊伍
            stageInfoUI.OnTeamButtonCallback = OnTeamButton;

            UIManager.ShowUI("WorldWar/StageInfoUI");
        }

        /// <summary>
        /// 檢查養成材料是否已達上限
        /// </summary>
        /// <param name="pStageID"></param>
        private void OnFightButton(int pStageID)
        {
            if (MainData.Instance.HasAnyMaterialReachesMax())
            {
                string message = LocalizationManager.Instance.GetLocalizedString(MATERIAL_REACHES_MAX_WARNING_TEXT); // 養成材料已達上限
                // Two-button dialog: confirming still enters the game play scene, while cancelling
                // runs an empty callback, so no scene is loaded.
                UIService.ShowConfirmUI(ConfirmUI.UIType.TwoBtn, message, null, (object pParam) => { OnBeforeEnterGamePlay(pStageID); }, (object pParam) => { });
            }
            else
            {
                OnBeforeEnterGamePlay(pStageID);
            }
        }

        private void OnBeforeEnterGamePlay(int pStageID)
        {
            EnterGamePlayScene(pStageID);
        }

        private void HideNumberOfPlayersUI()
        {
            AudioController.Instance.PlayDefaultCancel();
            UIManager.HideUI("Main/NumberOfPlayersUI");
        }
        
        private void EnterGamePlayScene(int pStageID)
        {
            CharService.ClearModelCache();
            GameObjectHolder.Instance.Release();
            // The camp task ID comes from the field, not a parameter: it is whatever OnStageItem
            // last stored, or empty on the first-stage path.
            BattleData.Instance.SetCampTaskAndStageID(curCampTaskID, pStageID);

            AsyncLoader.Instance.Load2Scene(MatchData.Instance.GetCurArtSceneName(), GAME_PLAY_SCENE);
            //遊戲開始前清一下垃圾
            GC.Collect();
        }

        private void OnTeamButton()
        {
            TeamState state = processManager.GetState(ProcessManager.State.TEAM) as TeamState;
            // Sets the team state's return target before switching, so leaving the team screen
            // comes back here, where ShowBattlefieldUI reopens curStageID.
            state.prevState = ProcessManager.State.BATTLEFIELD;
            fromTeamState = true;
            processManager.ChangeState(ProcessManager.State.TEAM);
        }

        #endregion Private Method
    }
}
