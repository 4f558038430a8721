/*
 * Runs the world-war screen state. On entry it plays the ending sequence once, if every
 * battlefield is complete and the EndingComplete preference is unset, chaining CG and dialog UIs
 * through ShowNextEnding callbacks, and then starts the world-war flow. That flow asks the server
 * for the activity status, then for scores, and either shows the battlefield list or joins a camp
 * first. Entering a battlefield chains three more requests, stores their results in BattleData,
 * and changes to the battlefield state.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Game;
using Gunplay.UI;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.Feature
{
    public class WorldWarState : FeatureBaseState
    {
        private WorldWarUI worldWarUI;
        private WorldWarRewardUI worldWarRewardUI;
        private WorldWarScoreUI worldWarScoreUI;
        private bool isInTheWorldWar;
        /// <summary>
        /// Battlefield IDs of the current war, filled from WarData once the activity status
        /// response arrives; ShowWordWarUI reads them.
        /// </summary>
        private string[] battlefields;

        private string curWarID;
        private BattlefieldState battlefieldState;

        //CG Dialog
        private CGUI cgUI;
        private DialogUI dialogUI;

        /// <summary>
        /// Position of the next entry in staticEndingDataArray; ShowNextEnding reads it and then
        /// advances it.
        /// </summary>
        private int endingIndex = 0;
        private EndingData[] staticEndingDataArray;

        /// <summary>
        /// True until the first dialog of the ending is shown, so the dialog scene type is set only
        /// once.
        /// </summary>
        private bool isFirstEndingDialog = false;

        public WorldWarState( ProcessManager pProcessManager ) : base( pProcessManager )
        {
        }

        public override void OnEnter()
        {
            bool endingComplete = PlayerPrefsManager.GetKey<bool>( "EndingComplete" );

            // On this entry the ending sequence replaces the world-war start, and BeginWorldWar
            // still runs once the sequence finishes.
            if( endingComplete == false && MainData.Instance.IsAllBattlefieldCompleted() )
            {
                BeginEnding();
            }
            else
            {
                BeginWorldWar();
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // Each UI is hidden only if this state obtained it, since the ending path and the
            // world-war path create different UIs.
            if( worldWarUI != null )
            {
                UIManager.HideUI( "WorldWar/WorldWarUI" );
                worldWarUI.OnBackButtonCallback -= OnBackButton;
                worldWarUI.OnEnterBattlefieldCallback -= OnEnterBattlefield;
            }

            if( worldWarRewardUI != null )
            {
                UIManager.HideUI( "WorldWar/WorldWarRewardUI" );
            }

            if( worldWarScoreUI != null )
            {
                UIManager.HideUI( "WorldWar/WorldWarScoreUI" );
            }

            if(cgUI != null)
            {
                UIManager.HideUI(cgUI);
            }

            if(dialogUI != null)
            {
                UIManager.HideUI(dialogUI);
            }
        }

        private void BeginEnding()
        {          
            // Takes a snapshot of the ending data; an empty array ends at once and goes straight
            // to OnAllEndingComplete.
            staticEndingDataArray = EndingDataManager.Instance.ToArray();
            endingIndex = 0;
            isFirstEndingDialog = true;
            ShowNextEnding();

        }

        /// <summary>
        /// Shows one ending entry per call and passes itself as the completion callback to the CG
        /// and dialog UIs, so the sequence advances each time one of them reports completion.
        /// </summary>
        private void ShowNextEnding()
        {
            if (endingIndex >= staticEndingDataArray.Length)
            {
                OnAllEndingComplete();
                return;
            }

            EndingData endingData = staticEndingDataArray[endingIndex];
            endingIndex++;

            // An entry may carry a CG, a dialog, or both; SetAsLastSibling draws the UI above its
            // siblings.
            if (string.IsNullOrEmpty(endingData.CGID) == false)
            {
                CGData cgdata = BattlefieldCGDataManager.Instance.Find(endingData.CGID);

                List<CGData> cgDataArray = new List<CGData>() { cgdata };

                cgUI = UIManager.GetUI("Common/CGUI", UIManager.CanvasTarget.MAIN) as CGUI;
                cgUI.EnableForEnding();
                cgUI.SetData(cgDataArray, ShowNextEnding);
                cgUI.transform.SetAsLastSibling();
                UIManager.ShowUI(cgUI);
            }

            if (string.IsNullOrEmpty(endingData.DialogID) == false)
            {
                // When a dialog follows, a CG that is still active is switched out of ending mode
                // before the dialog is shown on top.
                if (cgUI != null && cgUI.isActiveAndEnabled == true)
                {
                    cgUI.DisableForEnding();
                }

                DialogData cgdata = DialogDataManager.Instance.Find(endingData.DialogID);

                List<DialogData> cgDataArray = new List<DialogData>() { cgdata };

                dialogUI = UIManager.GetUI("Common/DialogUI", UIManager.CanvasTarget.MAIN) as DialogUI;
                if (isFirstEndingDialog)
                {
                    dialogUI.SetCurSceneType(DialogUI.SceneType.Main);
                }
                dialogUI.SetDisplayDialogForEnding(cgDataArray, ShowNextEnding);
                dialogUI.transform.SetAsLastSibling();
                UIManager.ShowUI(dialogUI);

                isFirstEndingDialog = false;
            }
            else
            {
                // An entry without a dialog hides any dialog left over from the previous entry.
                UIManager.HideUI("Common/DialogUI");
            }
        }

        private void OnAllEndingComplete()
        {
            if (cgUI != null)
            {
                UIManager.HideUI(cgUI);
            }

            if (dialogUI != null)
            {
                UIManager.HideUI(dialogUI);
            }

            // Stored before the world war starts, so later entries skip the ending.
            PlayerPrefsManager.SetKey("EndingComplete", true);

            BeginWorldWar();
        }

        private void BeginWorldWar()
        {
            // Players past the first stage see the world-war map at once, with location marks
            // cleared, while the server data loads; its callbacks are hooked later in
            // ShowWordWarUI.
            var firstStagePassed = PlayerPrefsManager.GetKey<bool>( "FirstStagePassed" );

            if (firstStagePassed)
            {
                worldWarUI = UIManager.GetUI("WorldWar/WorldWarUI", UIManager.CanvasTarget.MAIN) as WorldWarUI;
                worldWarUI.ClearLocationMarks();
                UIManager.ShowUI("WorldWar/WorldWarUI");
            }

            battlefieldState = processManager.GetState( ProcessManager.State.BATTLEFIELD ) as BattlefieldState;

            UIService.ShowLoadingUI();

            MonoBehaviorSingleton<HTTPHandler>.Instance.SendThenReceive<WorldWarActivityStatusResponseDTO>(
                new WorldWarActivityStatusRequestDTO( MainData.Instance.UserData ),
                ( WorldWarActivityStatusResponseDTO pListResponse ) =>
                {
                    isInTheWorldWar = pListResponse.IsWorldWarActivated();
                    curWarID = pListResponse.ActivityId;

                    // If the activity is off, only the loading UI is hidden and nothing more is
                    // shown.
                    if( isInTheWorldWar )
                    {
                        List<BuffTime> bufflist;
                        BuffTime remainBuffTime;

                        foreach( var battlefieldBuff in pListResponse.BuffTimesInAllBattlefields )
                        {
                            bufflist = battlefieldBuff.Value;

                            for( int i = 0; i < bufflist.Count; i++ )
                            {
                                remainBuffTime = bufflist[ i ];
                                // Each buff's server TimeLeft is converted to a client expire time
                                // before the whole dictionary is stored in MatchData.
                                remainBuffTime.SetClientExpireTime( TimeUtility.CalculateClientExpireTime( remainBuffTime.TimeLeft ) );
                            }
                        }

                        MatchData.Instance.BattlefieldBuffDictionary = pListResponse.BuffTimesInAllBattlefields;
                        MainData.Instance.PlayerJoinedCamp = pListResponse.SelectedCamp;

                        BattleData.Instance.SetActivityID(ActivityType.WORLD_WAR, curWarID);

                        WarData warData = WarDataManager.Instance.Find( curWarID );
                        battlefields = warData.Battlefields;

                        ScoreRequestDTO query = new ScoreRequestDTO( MainData.Instance.UserData );
                        // Scores are requested only after the status arrives, so the loading UI
                        // stays up across both requests.
                        HTTPHandler.Instance.SendThenReceive<ScoreResponseDTO>( query, ( ScoreResponseDTO pScoreResponse ) =>
                        {
                            UIService.HideLoadingUI();

                            BattleData.Instance.SetBattlefieldScores( pScoreResponse.BattlefieldScores );

                            // A joined camp of NONE or CAMP_RED goes straight to the UI; any other
                            // value first sends a join request with index 0.
                            if ( MainData.Instance.PlayerJoinedCamp == WorldWarCamp.NONE || MainData.Instance.PlayerJoinedCamp == WorldWarCamp.CAMP_RED )
                            {
                                ShowWordWarUI();
                            }
                            else
                            {
                                OnJoinCamp( 0 );
                            }
                        } );
                    }
                    else
                    {
                        UIService.HideLoadingUI();
                    }
                } );
        }

        private void OnBackButton()
        {
            processManager.ChangeState( ProcessManager.State.MAIN );
        }

        private void OnJoinCamp( int pCampIndex )
        {
            UIService.ShowLoadingUI();
            // The index is cast through byte, so only its low 8 bits select the WorldWarCamp
            // value; e.g. 256 becomes 0.
            HTTPHandler.Instance.SendThenReceive<JoinCampResponseDTO>( new JoinCampRequestDTO( MainData.Instance.UserData, ( WorldWarCamp )( byte )pCampIndex ),
            delegate ( JoinCampResponseDTO pJoinResponse )
            {
                UIService.HideLoadingUI();
                Debug.Log( $"Join Result: {pJoinResponse.Result}, IsPreviousWarTopPlayer: {pJoinResponse.IsPreviousWarTopPlayer}" );

                // On failure only the loading UI is hidden, and the world-war UI is not shown.
                if( pJoinResponse.Result == true )
                {
                    // The top-player message is fire-and-forget: its result is only logged and
                    // does not hold back storing the camp or showing the UI.
                    if( pJoinResponse.IsPreviousWarTopPlayer == true )
                    {
                        AddMessageRequestDTO addMessageRequestDTO = new AddMessageRequestDTO( MainData.Instance.UserData,
                            BattlefieldActivityRecordCondition.TOP_PLAYER_JOIN, ( WorldWarCamp )( byte )pCampIndex );

                        HTTPHandler.Instance.SendThenReceive<BoolResponseDTO>( addMessageRequestDTO,
                            delegate ( BoolResponseDTO pAddMsgResponse )
                            {
                                Debug.Log( $"Add Message Result: {pAddMsgResponse.Result}" );
                            } );
                    }

                    MainData.Instance.PlayerJoinedCamp = ( WorldWarCamp )( byte )pCampIndex;
                    ShowWordWarUI();
                }
            } );
        }

        private void ShowWordWarUI()
        {
            UIManager.HideUI( "WorldWar/JoinCampUI" );
            var firstStagePassed = PlayerPrefsManager.GetKey<bool>( "FirstStagePassed" );

            // Before the first stage is passed, the map is skipped and battlefields[0] is entered
            // directly.
            if( firstStagePassed )
            {
                worldWarUI = UIManager.GetUI( "WorldWar/WorldWarUI", UIManager.CanvasTarget.MAIN ) as WorldWarUI;
                worldWarUI.OnBackButtonCallback += OnBackButton;
                worldWarUI.OnEnterBattlefieldCallback += OnEnterBattlefield;
                worldWarUI.SetServerData( battlefields );
                UIManager.ShowUI( "WorldWar/WorldWarUI" );
            }
            else
            {
                OnEnterBattlefield( battlefields[ 0 ] );
            }
        }

        private void OnEnterBattlefield( string pBattlefieldID )
        {
            Debug.Log( "Select battlefield ID: " + pBattlefieldID );
            BattleData.Instance.SetBattlefieldID( pBattlefieldID );

            BattlefieldData battlefieldData = BattlefieldDataManager.Instance.Find( pBattlefieldID );
            string interfereTaskID = string.Empty, supplyTaskID = string.Empty;

            // CAMP_BLUE uses the Camp0 task IDs and CAMP_RED the Camp1 ones; any other camp leaves
            // both IDs empty.
            switch( MainData.Instance.PlayerJoinedCamp )
            {
                case WorldWarCamp.CAMP_BLUE:
                    interfereTaskID = battlefieldData.Camp0InterfereTaskID;
                    supplyTaskID = battlefieldData.Camp0SupplyTaskID;
                    break;
                case WorldWarCamp.CAMP_RED:
                    interfereTaskID = battlefieldData.Camp1InterfereTaskID;
                    supplyTaskID = battlefieldData.Camp1SupplyTaskID;
                    break;
            }

            UIService.ShowLoadingUI();
            // Three requests run one after another: interfere task status, supply task status,
            // then activity records. The loading UI stays up until the last one returns.
            HTTPHandler.Instance.SendThenReceive<TaskStatusResponseDTO>( new TaskStatusRequestDTO( MainData.Instance.UserData, TaskType.ACTIVITY_CAMP_TASK, interfereTaskID, pBattlefieldID ),
                delegate ( TaskStatusResponseDTO pInterfereTaskStatusResponse )
                {
                    HTTPHandler.Instance.SendThenReceive<TaskStatusResponseDTO>( new TaskStatusRequestDTO( MainData.Instance.UserData, TaskType.ACTIVITY_CAMP_TASK, supplyTaskID, pBattlefieldID ),
                        delegate ( TaskStatusResponseDTO pSupplyStatusResponse )
                        {
                            // Only the first entry of each TaskStatuses list is used as the
                            // progress value.
                            BattleData.Instance.SetCampTaskProgress( pInterfereTaskStatusResponse.TaskStatuses[ 0 ].CurrentValue, pSupplyStatusResponse.TaskStatuses[ 0 ].CurrentValue );

                            ActivityRecordRequestDTO activityRecordRequestDTO = new ActivityRecordRequestDTO( MainData.Instance.UserData,
                                pBattlefieldID, MainData.Instance.PlayerJoinedCamp );

                            HTTPHandler.Instance.SendThenReceive<ActivityRecordResponseDTO>( activityRecordRequestDTO,
                                delegate ( ActivityRecordResponseDTO pActivityRecordResponse )
                                {
                                    UIService.HideLoadingUI();

                                    for( int i = 0; i < pActivityRecordResponse.MessageList.Count; i++ )
                                    {
                                        pActivityRecordResponse.MessageList[ i ].SetClientForetime( TimeUtility.CalculateClientForetime( pActivityRecordResponse.MessageList[ i ].TimeDiff ) );
                                    }

                                    // Each message first gets its client time, and the list is
                                    // then sorted by TimeDiff, smallest first.
                                    pActivityRecordResponse.MessageList.Sort( SortByTimeDiffAcending );

                                    //It is better to design as return Action instead of set to the static(singleton).
                                    BattleData.Instance.SetMessageList( pActivityRecordResponse.MessageList );

                                    // The state change happens only after all three responses are
                                    // stored in BattleData.
                                    processManager.ChangeState( ProcessManager.State.BATTLEFIELD );
                                } );
                        } );
                } );
        }

        /// <summary>
        /// Comparer for List.Sort by TimeDiff ticks: a 5 s TimeDiff against a 10 s one returns -1,
        /// so shorter differences come first, and equal ticks return 0.
        /// </summary>
        private int SortByTimeDiffAcending( MessageTime x, MessageTime y )
        {
            if( x.TimeDiff.Ticks < y.TimeDiff.Ticks )
                return -1;
            else if( x.TimeDiff.Ticks > y.TimeDiff.Ticks )
                return 1;
            else
                return 0;
        }
    }
}
