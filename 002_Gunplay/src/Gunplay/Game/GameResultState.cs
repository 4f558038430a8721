/*
 * Ends a match: a win first plays the mission-complete UI, then reports the stage to the server
 * and shows the result screen with the returned rewards, while any other result shows the result
 * screen at once. Result is read on entry, so SetResult should run before OnEnter. Every
 * result-screen button goes through OnLeaving, which releases match objects and loads the next
 * scene. OnExit hides whichever UIs were created and drops their callbacks.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using Gunplay.UI;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gunplay.Game
{
    public class GameResultState : GameBaseState
    {
        /// <summary>
        /// Compared with WIN on entry and passed to the result UI's DoInitialization.
        /// </summary>
        GameResult Result;

        /// <summary>
        /// Stays null on a non-win, since only a win creates it; OnExit checks for that.
        /// </summary>
        MissionCompleteUI missionCompleteUI;
        GameResultUI gameResultUI;

        public GameResultState( ProcessManager pProcessManager ) : base( pProcessManager )
        {
        }

        public void SetResult( GameResult pResult )
        {
            Result = pResult;
        }

        public override void OnEnter()
        {
            ProcessGameResultData();
        }

        public override void OnExit()
        {
            base.OnExit();
            // Clearing the callbacks stops a hidden UI from invoking this state's handlers after
            // it has exited.
            if( missionCompleteUI != null )
            {
                UIManager.HideUI( "GamePlay/MissionCompleteUI" );
                missionCompleteUI.OnPerformanceEnd = null;
            }

            if( gameResultUI != null )
            {
                UIManager.HideUI( "GameResultUI" );
                gameResultUI.TouchScreenCallback = null;
                gameResultUI.OnPlayAgainButtonCallback = null;
                gameResultUI.OnContinueButtonCallback = null;
                gameResultUI.OnWorldMapButtonCallback = null;
            }
        }

        void ProcessGameResultData()
        {
            UIService.SetFlyEffectLoopsActive( false );

            // Hides any mission-complete UI still on screen before choosing the branch.
            UIManager.HideUI( "GamePlay/MissionCompleteUI" );
            if( Result == GameResult.WIN )
            {
                // The stage report is sent only when the mission-complete performance ends, not
                // when the state is entered.
                ShowMissionCompleteUI( () =>
                {
                    var activityInformation = new ActivityInformation( ( byte )BattleData.Instance.CurActivityType, BattleData.Instance.CurActivityID );
                    StageExtraInformation stageExtraInformation = null;
                    var tStatisticalInformation = new StatisticalInformation( GameDataHolder.Instance.Data.NumberOfKills );
                    // Extra stage information is filled only for world-war activities; otherwise
                    // null goes into the request.
                    if( BattleData.Instance.CurActivityType == ActivityType.WORLD_WAR )
                    {
                        stageExtraInformation = new StageExtraInformation( BattleData.Instance.CurBattlefieldID, BattleData.Instance.CurCampTaskID );
                    }

                    UIService.ShowLoadingUI();
                    var tStageCompletedRequest = new StageCompletedRequestDTO( MainData.Instance.UserData, BattleData.Instance.CurStageID.ToString(), activityInformation, stageExtraInformation, tStatisticalInformation );
                    // On response, the loading UI is hidden first, then rewards and the completed
                    // stage are applied to MainData before the result screen shows them.
                    MonoBehaviorSingleton<HTTPHandler>.Instance.SendThenReceive<StageCompletedResponseDTO>( tStageCompletedRequest, ( StageCompletedResponseDTO pStageCompletedResponse ) =>
                    {
                        UIService.HideLoadingUI();
                        Debug.Log( pStageCompletedResponse.ToDebugMessage() );
                        UpdatePlayerInfo( pStageCompletedResponse.Rewards );
                        MainData.Instance.AddCompletedStage( BattleData.Instance.CurStageID, BattleData.Instance.CurBattlefieldID );
                        PlayerPrefsManager.SetKey( "FirstStagePassed", true );
                        ShowGameResultUI( pStageCompletedResponse );
                    } );
                } );
            }
            else
            {
                ShowGameResultUI();
            }
        }

        void ShowMissionCompleteUI(Action OnPerformanceEndCallback)
        {
            var tCurStage = StageDataManager.Instance.Find( BattleData.Instance.CurStageID );
            missionCompleteUI = UIManager.GetUI( "GamePlay/MissionCompleteUI", UIManager.CanvasTarget.MAIN ) as MissionCompleteUI;
            missionCompleteUI.OnPerformanceEnd = OnPerformanceEndCallback;
            missionCompleteUI.InitUI( tCurStage );
            UIManager.ShowUI( "GamePlay/MissionCompleteUI" );
        }

        /// <summary>
        /// Each reward key is parsed into a resource key; coins and diamonds go to currency,
        /// materials go by their Id, and any other type is skipped.
        /// </summary>
        void UpdatePlayerInfo( Dictionary<string, int> pRewards )
        {
            foreach( var tReward in pRewards )
            {
                var tResourceKey = ResourceKeyParser.GetResourceKey( tReward.Key );
                switch( tResourceKey.Type )
                {
                    case ResourceType.Coin:
                    case ResourceType.Diamond:
                        MainData.Instance.UpdateCurrency( tResourceKey.Type, tReward.Value );
                        break;
                    case ResourceType.MATERIAL:
                        MainData.Instance.UpdateMaterialAmount( tResourceKey.Id, tReward.Value );
                        break;
                }
            }
        }

        /// <summary>
        /// The parameter is null on the non-win path, so winning rewards are set only after a
        /// server response, and always before DoInitialization.
        /// </summary>
        void ShowGameResultUI( StageCompletedResponseDTO pStageCompletedResponse = null )
        {
            gameResultUI = UIManager.GetUI( "GameResultUI", UIManager.CanvasTarget.MAIN ) as GameResultUI;
            gameResultUI.gameObject.SetActive( true );

            if (pStageCompletedResponse != null)
            {
                gameResultUI.SetWinningRewards(pStageCompletedResponse.GainScore, pStageCompletedResponse.Rewards);
            }

            gameResultUI.DoInitialization( Result );
            gameResultUI.TouchScreenCallback = OnTouchScreen;
            gameResultUI.OnPlayAgainButtonCallback = OnPlayAgainButton;
            gameResultUI.OnContinueButtonCallback = OnContinueButton;
            gameResultUI.OnWorldMapButtonCallback = OnWorldMapButton;

        }

        /// <summary>
        /// Each of this handler and the Continue and World Map handlers sets a different
        /// PlayerPrefs flag before loading FeatureEntrance.
        /// </summary>
        void OnTouchScreen()
        {
            PlayerPrefsManager.SetKey( "BackToMenu", "Yes" );
            OnLeaving( "FeatureEntrance" );
        }

        /// <summary>
        /// Teardown runs before the scene load: the multiplayer game is released, time scale is
        /// reset in case play left it changed, controller actions are stopped, and render and
        /// object holders are cleared.
        /// </summary>
        void OnLeaving( string pSceneName )
        {
            MonoBehaviorSingleton<MultiplayGame>.Instance.Release();
            // Reset Time Scale
            Time.timeScale = 1.0f;

            if( GameObjectHolder.Instance.BasedControllerManager != null )
            {
                GameObjectHolder.Instance.BasedControllerManager.StopActions();
            }

            RenderManager.Instance.Clear();
            GameObjectHolder.Instance.Release();
            // FeatureEntrance loads synchronously; any other name takes the async path, which
            // loads the current art scene plus GamePlay and ignores pSceneName.
            if( "FeatureEntrance" == pSceneName )
            {
                SceneManager.LoadScene( pSceneName );
            }
            else
            {
                MonoBehaviorSingleton<AsyncLoader>.Instance.Load2Scene( MatchData.Instance.GetCurArtSceneName(), "GamePlay" );
            }
            // Forces a collection right after releasing the match objects.
            GC.Collect();
        }

        /// <summary>
        /// Passes the active scene's name, so unless that is FeatureEntrance the match reloads
        /// through the async branch.
        /// </summary>
        void OnPlayAgainButton()
        {
            OnLeaving( SceneManager.GetActiveScene().name );
        }

        void OnContinueButton()
        {
            PlayerPrefsManager.SetKey( "BackToStageList", "Yes" );
            OnLeaving( "FeatureEntrance" );
        }

        void OnWorldMapButton()
        {
            PlayerPrefsManager.SetKey( "BackToWorldMap", "Yes" );
            OnLeaving( "FeatureEntrance" );
        }
    }
}
