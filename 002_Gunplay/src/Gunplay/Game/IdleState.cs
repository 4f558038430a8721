/*
 * Drives the in-match phase. OnEnter plays the mission-start banner. Only when that performance
 * ends does it start the AI, broadcast GAME_START and subscribe the handlers and per-frame
 * delegates that the stage's game mode needs. OnProcess then runs the collected UpdateAction
 * delegates each tick and, with more than one player, tunes the AI update interval to the frame
 * rate. Each mode's handler picks WIN or LOSE, records it on GameResultState and moves the
 * ProcessManager on: at once, after a short slow-motion delay, or after a helicopter exit. OnExit
 * re-reads the game mode to remove the same subscriptions and timers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using TrueSync;
using CynoFen;
using DG.Tweening;

using EvtaRio.Library;

using Gunplay.Game;
using Gunplay.UI;
using Gunplay.AI;
using Gunplay.Feature;
using Gunplay.Data;



namespace Gunplay.Game
{
    /// <summary>
    /// 在遊戲進行中，用來更新遊戲狀態所使用的機制，
    /// 會等接收到回合結束的訊號，以進行狀態改變
    /// </summary>
    public class IdleState : GameBaseState
    {
        /// <summary>
        /// Localization key for the objective sentence on the mission-start banner;
        /// ShowWinningConditionText passes the localized string to string.Format together with the
        /// stage's objective text.
        /// </summary>
        private const int WINNING_CONDITION_TEXT_FORMAT = 91122;

        /// <summary>
        /// Message id given to UIManager.SystemLogUI as the opening hint for TURRET_DEFENSE; the
        /// other modes pass their ids inline in ShowGameModVIM.
        /// </summary>
        private const int VIM_TURRET_DEFENSE = 91167;

        /// <summary>
        /// Seconds passed to UIService.PlayFlyEffect for every kill, tower, boss and leader effect;
        /// the counting and win checks live in the callback handed over with it, not in the event
        /// handler body.
        /// </summary>
        private const float FLY_EFFECT_DURATION = 1.5f;



        /// <summary>
        /// Multicast per-frame hook run by OnProcess; OnEnter adds the active mode's update method
        /// and OnExit removes it, so in modes with no per-frame work it stays null and OnProcess
        /// skips it.
        /// </summary>
        private Action UpdateAction;

        public IdleState(ProcessManager pProcessManager) : base(pProcessManager) { }

        #region Application : Declarations

        /// <summary>
        /// Status of the King of the Hill banner as last seen by Update_KingOfTheHill; a change in
        /// the banner's Status is detected by comparing against this value, and On is the status
        /// that yields WIN.
        /// </summary>
        public BannerController.TriggerStatus DefendStatus = BannerController.TriggerStatus.Off;

        /// <summary>
        /// Remaining defend seconds for two sides, slot 0 for status On and slot 1 for any other
        /// status; filled with DefendTime on entry and updated at each hand-over so a side resumes
        /// from where its countdown stopped.
        /// </summary>
        private int[] CampDefendTime;

        /// <summary>
        /// Full defend duration read from the King_Of_The_Hill_Defend_Time config entry; it seeds
        /// both CampDefendTime slots and is the maximum passed to the banner's reload UI.
        /// </summary>
        private int DefendTime = 0;

        private int BannerOccupyCount = 0;

        /// <summary>
        /// Accumulated Score total, kept between 0 and FinishGameScore by
        /// TickTimer_AccumulatedScore and set back to 0 once the finish check fires.
        /// </summary>
        private int GameScore = 0;

        /// <summary>
        /// Points added per tick for each banner whose Status is On, taken from stage value 1.
        /// </summary>
        private int TickGameScore = 0;

        /// <summary>
        /// Target score from stage value 2; reaching it wins the Accumulated Score mode.
        /// </summary>
        private int FinishGameScore = 0;

        /// <summary>
        /// Set by the first of SlowChangeToNextState, OnEscapeExit or OnEscapeExit_Fail to run;
        /// later calls to any of those three return at once. OnEnter clears it.
        /// </summary>
        private bool HasTrigger = false;

        /// <summary>
        /// Countdown for the side holding the banner; a new timer takes its place on every status
        /// change, and its elapsedTimer is read as seconds left.
        /// </summary>
        private Timer DefendCountdownTimer_KingOfTheHill;

        /// <summary>
        /// Created on the first Update_AccumulatedScore call and set back to null in OnExit, so
        /// each entry builds a fresh tick timer.
        /// </summary>
        private Timer OccpuyTickTimer_AccumulatedScore;

        #endregion

        /// <summary>
        /// Static flag readable by other code: true from the end of the mission-start performance
        /// until OnExit or ChangeToNextState clears it.
        /// </summary>
        public static bool IsStartBattle = false;
        #region Application : Implementation

        /// <summary>
        /// Set together with BombHostage by the SEND_BOMB win timer; when true at OnEnter,
        /// BombPerform runs first and clears it. SlowChangeToNextState also clears it.
        /// </summary>
        public bool DialogType = false;
        /// <summary>
        /// Controller at whose position BombPerform spawns its explosion effect; set by the
        /// SEND_BOMB win path or by DebugSetBombHostage.
        /// </summary>
        private BasedController BombHostage;

        /// <summary>
        /// 顯示戰場資訊介面，並設置事件監聽
        /// </summary>
        public override void OnEnter()
        {
            // A pending send-bomb result is played out before the normal entry steps;
            // BombPerform's own callback later switches straight to GAME_RESULT.
            if (DialogType)
            {
                BombPerform(BombHostage);
            }

            MonoBehaviorSingleton<MultiplayGame>.Instance.InitialCamera();

            // Re-arms the one-shot ending guard for this entry.
            HasTrigger = false;

            // A fresh dictionary forgets which system messages were already shown, so once-only
            // hints keyed by GAME_START_VIM, ENEMY_DEAD or PUT_DOWN_HOSTAGE can appear again.
            SystemMessage.SystemManger = new Dictionary<VIM_KEY, SystemMessage>();

            // Everything in this callback runs only after the mission-start performance ends, so
            // events raised while the banner is still showing reach none of the handlers below.
            ShowWinningConditionText(() =>
            {
                // AI start and the battle flag are both set before GAME_START is broadcast, so
                // listeners to that event already see them.
                AIController.HasStart = true;
                IdleState.IsStartBattle = true;

                EventCenter.Notify(GameEvent.GAME_START);

                NPCAutoSpawner nPCAutoSpawner = GameObjectHolder.Instance.CampConfiguration.GetComponent<NPCAutoSpawner>();
                // The spawner component is optional on the camp configuration; when it is absent
                // the ready flag is simply not set.
                if (nPCAutoSpawner!=null)
                {
                    // アイドルイベント初期化が完了しました
                    nPCAutoSpawner.isGameSceneReady = true;
                }

                #region Event callback setting
                // <Set AI target and character death> 
                EventCenter.AddListener(GameEvent.PUT_DOWN_HOSTAGE, OnPutDownHostage); // Idle

                EventCenter.AddListener(GameEvent.DEATHMATCH_WIN, OnDeathmatchWin); //Idle

                // <Time UP and Game Over>
                EventCenter.AddListener(GameEvent.GAME_TIME_UP, GameTimeUP);
                // GAME_PLAY_WIN and GAME_PLAY_LOSE end the match at once with time frozen, in
                // every mode.
                EventCenter.AddListener(GameEvent.GAME_PLAY_WIN, OnModeLimitedTimeTimeUp);
                EventCenter.AddListener(GameEvent.GAME_PLAY_LOSE, OnQuitGamePlay);

                EventCenter.AddListener(GameEvent.GAME_ESCORT_TARGET_ARRIVAL, EscortTargetFinish);

                // Counted in every mode; DEATHMATCH and CHAOS add a second listener on the same
                // event below.
                EventCenter.AddListener(GameEvent.GAME_PLAY_ENEMY_DEAD, CountNumberOfKills);

                // Mode-specific wiring. Each case has a matching removal in OnExit, which reads
                // the mode again, so the stage mode has to stay the same while this state is
                // active.
                switch (MatchData.Instance.GetStageGameMode())
                {
                    case GameMode.DEATHMATCH:
                        EventCenter.AddListener(GameEvent.GAME_PLAY_ENEMY_DEAD, UpdateDeathmatchNumber);
                        break;
                    case GameMode.CHAOS:
                        EventCenter.AddListener(GameEvent.GAME_PLAY_ENEMY_DEAD, UpdateChaosNumber);
                        break;
                    case GameMode.KING_OF_THE_HILL:
                        UpdateAction += Update_KingOfTheHill;
                        BannerOccupyCount = 0;
                        DefendTime = StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("King_Of_The_Hill_Defend_Time").GetValueToInt();
                        // Example: a config value of 60 gives CampDefendTime {60, 60}, so
                        // whichever side takes the banner first starts a 60-second countdown.
                        CampDefendTime = new int[2];
                        for (int i = 0; i < 2; i++)
                        {
                            CampDefendTime[i] = DefendTime;
                        }
                        break;
                    case GameMode.ACCUMULATED_SCORE:
                        UpdateAction += Update_AccumulatedScore;
                        GameScore = 0;
                        FinishGameScore = 0;
                        // Example: stage values 10 and 100 mean each banner held at a tick adds 10
                        // points, and the mode is won at 100.
                        TickGameScore = MatchData.Instance.GetStageValue1();
                        FinishGameScore = MatchData.Instance.GetStageValue2();
                        break;
                    case GameMode.GUISE_LEADER:
                    case GameMode.FIND_TREASURE:
                        // In these two modes any PUT_DOWN_HOSTAGE event wins, on top of the
                        // general OnPutDownHostage handler subscribed above.
                        EventCenter.AddListener(GameEvent.PUT_DOWN_HOSTAGE, OnFindReadLeader);
                        break;
                    case GameMode.TURRET_DEFENSE:
                        UpdateAction += UpdateTurretDefense;
                        break;
                    case GameMode.ESCAPE:

                        // Every object named Camp1 under the camp configuration is hidden when
                        // ESCAPE starts.
                        List<GameObject> Camp1Door = ObjectUtil.FindNamelessGameObjects(GameObjectHolder.Instance.CampConfiguration.gameObject, "Camp1");
                        for (int i = 0; i < Camp1Door.Count; ++i)
                        {
                            Camp1Door[i].SetActive(false);
                        }
                        // The list variable is reused for the exits; each exit carrying an
                        // EscapeExit component reports contact through OnEscapeExit, and exits
                        // without one are skipped.
                        Camp1Door = GameObjectHolder.Instance.CampConfiguration.GetEscapeExits();
                        for (int i = 0; i < Camp1Door.Count; ++i)
                        {
                            EscapeExit tempEscapeExit = Camp1Door[i].GetComponent<EscapeExit>();
                            if (null != tempEscapeExit)
                            {
                                tempEscapeExit.OnCollision = OnEscapeExit;
                            }
                        }

                        // UpdateEscape does nothing; ESCAPE ends through OnEscapeExit on success
                        // or through GAME_TIME_UP on failure.
                        UpdateAction += UpdateEscape;


                        break;

                    case GameMode.ELECTRIC_TOWER:
                        EventCenter.AddListener(GameEvent.CHECK_ELECTR_TOWER, OnElectrTower);
                        break;
                    case GameMode.KILL_BOSS:
                        EventCenter.AddListener(GameEvent.CHECK_BOSS, OnBOSSDead);
                        break;

                }
                #endregion
            });
        }

        public override void OnExit()
        {
            base.OnExit();

            // <Set AI target and character death> 
            EventCenter.RemoveListener(GameEvent.PUT_DOWN_HOSTAGE, OnPutDownHostage); // Idle
            EventCenter.RemoveListener(GameEvent.DEATHMATCH_WIN, OnDeathmatchWin); //Idle
            // <Time UP and Game Over>
            EventCenter.RemoveListener(GameEvent.GAME_TIME_UP, GameTimeUP);
            EventCenter.RemoveListener(GameEvent.GAME_PLAY_WIN, OnModeLimitedTimeTimeUp);
            EventCenter.RemoveListener(GameEvent.GAME_PLAY_LOSE, OnQuitGamePlay);
            // <PVE Camp mode is escort target back to camp>
            EventCenter.RemoveListener(GameEvent.GAME_ESCORT_TARGET_ARRIVAL, EscortTargetFinish);
            EventCenter.RemoveListener(GameEvent.GAME_PLAY_ENEMY_DEAD, CountNumberOfKills);

            // Mirrors the mode switch in OnEnter; the two modes that own heartbeat timers also
            // remove them from the TimerManager here.
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.DEATHMATCH:
                    EventCenter.RemoveListener(GameEvent.GAME_PLAY_ENEMY_DEAD, UpdateDeathmatchNumber);
                    break;
                case GameMode.CHAOS:
                    EventCenter.RemoveListener(GameEvent.GAME_PLAY_ENEMY_DEAD, UpdateChaosNumber);
                    break;
                case GameMode.KING_OF_THE_HILL:
                    UpdateAction -= Update_KingOfTheHill;
                    MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(DefendCountdownTimer_KingOfTheHill);
                    break;
                case GameMode.ACCUMULATED_SCORE:
                    UpdateAction -= Update_AccumulatedScore;
                    MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(OccpuyTickTimer_AccumulatedScore);
                    OccpuyTickTimer_AccumulatedScore = null;
                    break;
                case GameMode.GUISE_LEADER:
                case GameMode.FIND_TREASURE:
                    EventCenter.RemoveListener(GameEvent.PUT_DOWN_HOSTAGE, OnFindReadLeader);
                    break;
                case GameMode.TURRET_DEFENSE:
                    UpdateAction -= UpdateTurretDefense;
                    break;
                case GameMode.ESCAPE:
                    UpdateAction -= UpdateEscape;
                    break;
                case GameMode.ELECTRIC_TOWER:
                    EventCenter.RemoveListener(GameEvent.CHECK_ELECTR_TOWER, OnElectrTower);
                    break;
                case GameMode.KILL_BOSS:
                    EventCenter.RemoveListener(GameEvent.CHECK_BOSS, OnBOSSDead);
                    break;
            }

            // Cleared on every exit, including state changes that do not go through
            // ChangeToNextState, such as the one in BombPerform.
            IdleState.IsStartBattle = false;
        }

        private void ShowWinningConditionText(Action pOnConfirmCallback)
        {
            // Objective text comes from the current stage's data, looked up by
            // BattleData.CurStageID.
            StageData tempStageData = StageDataManager.Instance.Find(BattleData.Instance.CurStageID);
            string tempContent = LocalizationManager.Instance.GetLocalizedString(WINNING_CONDITION_TEXT_FORMAT);
            tempContent = string.Format(tempContent,
                    StageService.GetObjectiveText(tempStageData)
                );

            UI.MissionStartUI tempMissionStartUI = UIManager.GetUI("GamePlay/MissionStartUI", UIManager.CanvasTarget.MAIN) as UI.MissionStartUI;
            // The banner text is set before ShowUI, and the end callback is attached after showing
            // it.
            tempMissionStartUI.InitUI(tempContent);

            UIManager.ShowUI("GamePlay/MissionStartUI");
            tempMissionStartUI.OnPerformanceEnd = () =>
            {
                UIManager.HideUI("GamePlay/MissionStartUI");
                // Time runs at normal speed from here on; the ending paths in this class slow it
                // to 0.1 or stop it at 0.
                Time.timeScale = 1;


                // The dictionary was replaced in OnEnter, so the mode hint shows once per entry
                // under the GAME_START_VIM key.
                if (!SystemMessage.SystemManger.ContainsKey(VIM_KEY.GAME_START_VIM))
                {
                    ShowGameModVIM();
                }

                if (GameObjectHolder.Instance.InputManager.joystickUICanvas != null)
                {
                    // The joystick canvas is active only when PlayerCount is exactly 1; with any
                    // other count it is switched off.
                    bool tempisSelfIn = MatchData.Instance.PlayerCount == 1 ? true : false;
                    GameObjectHolder.Instance.InputManager.SetJoystickUICanvasActiveState(tempisSelfIn);
                }

                if (MatchData.Instance.AreMultiPlayer)
                {
                    MonoBehaviorSingleton<MultiplayGame>.Instance.SetActive(true);
                }

                UIManager.ShowUI("GameHUD");

                // The callback, which subscribes the match handlers, runs after the HUD is shown
                // and before the HUD message is set.
                if (pOnConfirmCallback != null) { pOnConfirmCallback(); }

                UI.GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as UI.GameHUD;
                // Message index 1 is also set by OnPutDownHostage and OnAllVehicleBroken;
                // OnFindReadLeader uses 2.
                tempGameHUD.SetGameMessage(1);

            };


        }


        public override void OnProcess()
        {
            if (UpdateAction != null)
            {
                UpdateAction();
            }
            // The AI update interval is tuned only when more than one player takes part.
            if (MatchData.Instance.PlayerCount > 1)
                UpdateAIUpdateRate();
        }

        /// <summary>
        /// ゲーム時間切れ処理
        /// </summary>
        /// <param name="pData"></param>
        private void GameTimeUP(EventData pData)
        {
            // Only ACCUMULATED_SCORE and ESCAPE react to time running out; other modes ignore
            // GAME_TIME_UP here.
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.ACCUMULATED_SCORE:
                    // A time-up in Accumulated Score wins only if the target has already been
                    // reached; otherwise nothing happens.
                    CheckGameFinish_AccumulatedScore(pData);
                    break;
                case GameMode.ESCAPE:
                    OnEscapeExit_Fail(pData);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// エネミー撃滅数に変更があったとき更新する
        /// </summary>
        /// <param name="pData"></param>
        private void CountNumberOfKills(EventData pData)
        {
            // Runs for every GAME_PLAY_ENEMY_DEAD event, one kill each, apart from the mode's own
            // counters.
            GameDataHolder.Instance.Data.AddNumberOfKills(1);
        }

        /// <summary>
        /// デスマッチ撃滅目標数更新
        /// </summary>
        /// <param name="ed"></param>
        private void UpdateDeathmatchNumber(EventData ed)
        {
            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
            // The event is cast to EnemyEventData; the dead character's position is where the fly
            // effect starts.
            EnemyEventData EED = ed as EnemyEventData;
            UI.UIService.PlayFlyEffect(
                    ((ed as EnemyEventData).DeadCharData).transform.position,
                    tempGameHUD.MissionTargetAnchor,
                    FLY_EFFECT_DURATION,
                    () =>
                    {
                        // An ID already in AllDeadEnemyID is not counted again, so a repeated
                        // death event for the same enemy only refreshes the HUD.
                        if (!EnemyGroupObject.AllDeadEnemyID.Contains(EED.DeadCharData.ID))
                        {
                            EnemyGroupObject.AllDeadEnemyID.Add(EED.DeadCharData.ID);
                            EnemyGroupObject.AllDeadEnemyNum++;
                        }
                        tempGameHUD.UpdateDeathmatchNumber();

                        // Uses >= so overshooting the target still wins; the HasTrigger guard in
                        // SlowChangeToNextState drops the repeated calls that follow.
                        if (EnemyGroupObject.AllDeadEnemyNum >= MatchData.Instance.GetStageValue1().ToInt())
                        {
                            GameResult tempGameResult = GameResult.WIN;
                            SlowChangeToNextState(tempGameResult);
                        }
                        // The halfway hint uses integer division: with a target of 7 it fires when
                        // the count reaches exactly 3, and only once per entry because of the
                        // ENEMY_DEAD key.
                        if (EnemyGroupObject.AllDeadEnemyNum == (MatchData.Instance.GetStageValue1().ToInt() / 2) && !SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENEMY_DEAD))
                        {
                            UIManager.SystemLogUI(91158, VIM_KEY.ENEMY_DEAD, 2f);
                        }
                    }
                );
        }

        /// <summary>
        /// カオスモード撃滅目標数更新
        /// </summary>
        /// <param name="ed"></param>
        private void UpdateChaosNumber(EventData ed)
        {
            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
            EnemyEventData EED = ed as EnemyEventData;
            UI.UIService.PlayFlyEffect(
                    (ed as EnemyEventData).DeadCharData.transform.position,
                    tempGameHUD.MissionTargetAnchor,
                    FLY_EFFECT_DURATION,
                    () =>
                    {
                        if (!EnemyGroupObject.AllDeadEnemyID.Contains(EED.DeadCharData.ID))
                        {
                            EnemyGroupObject.AllDeadEnemyID.Add(EED.DeadCharData.ID);
                            EnemyGroupObject.AllDeadEnemyNum++;
                        }
                        tempGameHUD.UpdateChaosNumber();

                        // The target here is the camp 1 count reported by GetAllCampNumber, not a
                        // stage value.
                        int tempTotalAICount = TrueSyncHolder.Instance.GetAllCampNumber(1);
                        if (EnemyGroupObject.AllDeadEnemyNum >= tempTotalAICount)
                        {
                            GameResult tempGameResult = GameResult.WIN;
                            SlowChangeToNextState(tempGameResult);
                        }

                        // Example: a count of 9 gives the halfway hint at exactly 4 dead.
                        if (EnemyGroupObject.AllDeadEnemyNum == (tempTotalAICount / 2) && !SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENEMY_DEAD))
                        {
                            UIManager.SystemLogUI(91158, VIM_KEY.ENEMY_DEAD, 2f);
                        }
                    }
                );
        }
        /// <summary>
        /// 電力模式撃滅電塔數更新
        /// </summary>
        /// <param name="ed"></param>
        private void OnElectrTower(EventData ed)
        {
            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;

            UI.UIService.PlayFlyEffect(
                    (ed as EnemyEventData).DeadCharData.transform.position,
                    tempGameHUD.MissionTargetAnchor,
                    FLY_EFFECT_DURATION,
                    () =>
                    {
                        // Tower IDs are cast to int and kept in a list; a tower already recorded
                        // leaves the HUD and the win check untouched.
                        if (!EnemyGroupObject.AllDeadElectrTowerNum.Contains((int)(ed as EnemyEventData).DeadCharData.ID))
                        {
                            EnemyGroupObject.AllDeadElectrTowerNum.Add((int)(ed as EnemyEventData).DeadCharData.ID);
                            tempGameHUD.UpdateElectrTowerNumber();
                            // The win needs an exact match with AllElectrTowerNum and is checked
                            // only right after a new tower is added.
                            if (EnemyGroupObject.AllDeadElectrTowerNum.Count == EnemyGroupObject.AllElectrTowerNum)
                            {
                                GameResult tempGameResult = GameResult.WIN;
                                SlowChangeToNextState(tempGameResult);
                            }
                        }
                    }
                );
        }

        /// <summary>
        /// BOSS撃滅数更新
        /// </summary>
        /// <param name="ed"></param>
        private void OnBOSSDead(EventData ed)
        {
            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;


            UI.UIService.PlayFlyEffect(
                    (ed as EnemyEventData).DeadCharData.transform.position,
                    tempGameHUD.MissionTargetAnchor,
                    FLY_EFFECT_DURATION,
                    () =>
                    {
                        // No ID check here: every CHECK_BOSS event adds one to the count.
                        EnemyGroupObject.AllDeadBOSSNum++;
                        tempGameHUD.UpdateBOSSNumber();
                        // Equality test, so the win fires on the event that brings the count to
                        // AllBOSSNum exactly.
                        if (EnemyGroupObject.AllDeadBOSSNum == EnemyGroupObject.AllBOSSNum)
                        {
                            GameResult tempGameResult = GameResult.WIN;
                            SlowChangeToNextState(tempGameResult);
                        }
                    }
                );
        }

        /// <summary>
        /// 救出ミッション会敵と到着チェック
        /// </summary>
        /// <param name="pData"></param>
        private void OnFindReadLeader(EventData pData)
        {
            PutDownHostageEventData tempPutDownHostageEventData = pData as PutDownHostageEventData;
            // The kidnapper position is a TrueSync vector, converted to a Unity vector as the
            // effect's start point.
            TSVector tempKidnapperPosition = tempPutDownHostageEventData.KidnapperPosition;

            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;

            UI.UIService.PlayFlyEffect(
                    tempKidnapperPosition.ToVector(),
                    tempGameHUD.MissionTargetAnchor,
                    FLY_EFFECT_DURATION,
                    () =>
                    {
                        // Any put-down in these modes is a win; unlike OnPutDownHostage, no camp
                        // check is made.
                        tempGameHUD.SetGameMessage(2);
                        GameResult tempGameResult = GameResult.WIN;

                        SlowChangeToNextState(tempGameResult);

                    }
                );
        }

        /// <summary>
        /// 人質を下ろした時のチェック
        /// </summary>
        /// <param name="pData"></param>
        private void OnPutDownHostage(EventData pData)
        {
            PutDownHostageEventData tempPutDownHostageEventData = pData as PutDownHostageEventData;
            TSVector tempKidnapperPosition = tempPutDownHostageEventData.KidnapperPosition;
            byte tempHostageCamp = tempPutDownHostageEventData.HostageCamp;
            BasedController Hostage = tempPutDownHostageEventData.Hostage;

            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;

            // A negative result from InOtherCamp makes the handler do nothing; a non-negative one
            // is the camp compared with the local player's camp below.
            int tempCamp = GameObjectHolder.Instance.CampConfiguration.InOtherCamp(tempKidnapperPosition, tempHostageCamp);

            if (tempCamp >= 0)
            {
                switch (MatchData.Instance.GetStageGameMode())
                {
                    // The hijacked modes call PlayTransfer on the hostage for every delivery.
                    case GameMode.HIJACKED_LEADERS:
                    case GameMode.HIJACKED_NUMBER:
                        Hostage.PlayTransfer(null);
                        break;
                }
                // One more leader delivered; the match goes on until FinishLeaderNumber equals the
                // leader count GetCampLeaderNumber gives for camp 1.
                if (GameObjectHolder.Instance.BasedControllerManager != null)
                    GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber++;
                tempGameHUD.SetGameMessage(1);

                // With no BasedControllerManager the count check is skipped and the result is
                // decided on the first delivery.
                if (GameObjectHolder.Instance.BasedControllerManager != null && GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber != GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1))
                {
                    // In HIJACKED_NUMBER the progress hint shows only once per entry because of
                    // the PUT_DOWN_HOSTAGE key.
                    if (!SystemMessage.SystemManger.ContainsKey(VIM_KEY.PUT_DOWN_HOSTAGE) && MatchData.Instance.GetStageGameMode() == GameMode.HIJACKED_NUMBER)
                    {
                        UIManager.SystemLogUI(91140, VIM_KEY.PUT_DOWN_HOSTAGE, 1f);
                    }

                    return;
                }

                // The result defaults to LOSE; only a delivery into the local player's camp turns
                // it into WIN.
                GameResult tempGameResult = GameResult.LOSE;

                CharacterInputController localController = CharacterInputController.GetLocalController();
                Debug.Log(string.Format(
                    "Hostage Located Camp? {0} (Local Player Camp: {1})", tempCamp, localController.Camp));

                if (tempCamp == localController.Camp)
                {
                    tempGameResult = GameResult.WIN;
                    if (MatchData.Instance.GetStageGameMode() == GameMode.HIJACKED_LEADERS)
                    {
                        // Every living player-camp member calls PlayTransfer before the helicopter
                        // of camp 0's leader room starts the exit sequence.
                        List<CharacterInputController> GameMember = TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.PlayerCamp);
                        foreach (CharacterInputController member in GameMember)
                        {
                            member.PlayTransfer(null);
                        }
                        HelicopterAndChangeToNextState(tempGameResult, GameObjectHolder.Instance.CampConfiguration.GetCampLeaderRoom(0).Helicopter);
                    }
                    else if (MatchData.Instance.GetStageGameMode() == GameMode.SEND_BOMB)
                    {
                        List<CharacterInputController> GameMember = TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.PlayerCamp);
                        foreach (CharacterInputController member in GameMember)
                        {
                            member.PlayTransfer(null);
                        }

                        // After 2.5 seconds the hostage and DialogType are stored and the state
                        // changes to POST_BATTLE_DIALOG; the bomb itself plays on this state's
                        // next OnEnter.
                        Timer new_timer = new CountDownTimer(2.5f, () =>
                        {
                            BombHostage = Hostage;
                            DialogType = true;
                            GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
                            gameResultState.SetResult(tempGameResult);
                            ChangeToNextState(tempGameResult);
                        });

                        MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(new_timer);
                    }
                    else
                    {
                        SlowChangeToNextState(tempGameResult);
                    }
                }
                else
                {
                    // A delivery into another camp loses, with the same slow-motion delay as a
                    // win.
                    SlowChangeToNextState(tempGameResult);
                }
            }
        }


        #region Application : Implementation




        #region Applicaiton(Game Mode) : King Of The Hill
        private void Update_KingOfTheHill()
        {
            // Needs at least one managed controller; only the controller at index 0 is treated as
            // the banner.
            if (GameObjectHolder.Instance.BasedControllerManager.Controllers.Count == 0)
            {
                return;
            }

            BasedController tempDefendController = GameObjectHolder.Instance.BasedControllerManager.GetControllerByIndex(0);
            if (null == tempDefendController) { return; }

            // Exact type comparison, so a subclass of BannerController at index 0 is ignored.
            if (typeof(BannerController) == tempDefendController.GetType())
            {
                BannerController tempBannerCotroller = tempDefendController as BannerController;

                // Clock-Begins-Ticking-As-Soon-As-Player-Controls-Territory
                if (DefendStatus != tempBannerCotroller.Status)
                {
                    // The side that just lost control keeps its remaining seconds, truncated: a
                    // countdown at 42.7 stores 42 in its slot. Off has no countdown to save.
                    if (DefendStatus != BannerController.TriggerStatus.Off)
                    {
                        SetDefendime(DefendStatus, (int)DefendCountdownTimer_KingOfTheHill.elapsedTimer);
                    }
                    tempBannerCotroller.ChangeObject();
                    DefendStatus = tempBannerCotroller.Status;


                    // starts-the-defend-process-and-countdown
                    StartCountdown_KingOfTheHill();
                }
                if (DefendStatus != BannerController.TriggerStatus.Off)
                {
                    // elapsedTimer is read as seconds left for the side holding the banner.
                    float tempElapsedTimer = DefendCountdownTimer_KingOfTheHill.elapsedTimer;

                    tempBannerCotroller.UpdateDefendReloadUI(tempElapsedTimer, DefendTime);

                    // 如果時間到
                    if (tempElapsedTimer <= 0 || MathUtil.FloatEqualZero(tempElapsedTimer))
                        CheckGameFinish_KingOfTheHill(new GameTimeUpEventData(true));

                    // The HUD countdown shows only while a player-camp side holds the banner.
                    if (GameCamp.IsPlayerCamp(tempBannerCotroller.Camp))
                    {
                        GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;

                        // Rounded up for display: 4.3 seconds left shows as 5, and 4.0 shows as 5
                        // as well.
                        string tempRemainTime = ((int)tempElapsedTimer + 1).ToString();

                        tempGameHUD.SetTargetScheduleText((tempRemainTime));
                    }
                }
            }
        }

        private void CheckGameFinish_KingOfTheHill(EventData pData)
        {
            // The status at the moment of the check decides the result: On wins, any other status
            // loses.
            GameResult tempGameResult = (DefendStatus == BannerController.TriggerStatus.On) ? GameResult.WIN : GameResult.LOSE;
            SlowChangeToNextState(tempGameResult);
        }

        public void StartCountdown_KingOfTheHill()
        {
            // Starts from the new holder's stored seconds, so a side that lost the banner with 42
            // left resumes from 42 when it retakes it.
            int tempDefendTime = GetDefendTime();

            Timer new_timer = new CountDownTimer(tempDefendTime, TimeUpCallback_KingOfTheHill);
            // The field is passed by ref so ReplaceTimer can put the new timer in place of the old
            // one.
            MonoBehaviorSingleton<TimerManager>.Instance.ReplaceTimer(ref DefendCountdownTimer_KingOfTheHill, new_timer);

            // Static hook raised on each StartCountdown_KingOfTheHill call, when it has a
            // subscriber.
            if (CharacterInputController.OnOccupyBannerEvent != null)
                CharacterInputController.OnOccupyBannerEvent();
        }

        public void TimeUpCallback_KingOfTheHill()
        {
            // Timer-end path into the same finish check that Update_KingOfTheHill makes when it
            // sees zero; the HasTrigger guard keeps the two from ending the match twice.
            CheckGameFinish_KingOfTheHill(new GameTimeUpEventData(true));
        }

        public void SetDefendime(BannerController.TriggerStatus status, int time)
        {
            // Maps On to slot 0 and every other status, Off included, to slot 1; GetDefendTime
            // reads with the same mapping from DefendStatus.
            int tempIndex = (status == BannerController.TriggerStatus.On) ? 0 : 1;
            CampDefendTime[tempIndex] = time;
        }

        public int GetDefendTime()
        {
            int tempIndex = (DefendStatus == BannerController.TriggerStatus.On) ? 0 : 1;
            return CampDefendTime[tempIndex];
        }
        #endregion





        #region Applicaiton(Game Mode) : Accumulated Score

        private void Update_AccumulatedScore()
        {
            // The tick timer is built on the first frame rather than in OnEnter; points are added
            // in its TickTimer_AccumulatedScore callback, not per frame.
            if (OccpuyTickTimer_AccumulatedScore == null)
            {
                Timer new_timer = new CountDownTimer(9999, null, 1, TickTimer_AccumulatedScore);
                MonoBehaviorSingleton<TimerManager>.Instance.ReplaceTimer(ref OccpuyTickTimer_AccumulatedScore, new_timer);
            }

            // The finish check runs every frame.
            CheckGameFinish_AccumulatedScore(new GameTimeUpEventData(true));
        }

        private void TickTimer_AccumulatedScore(float elapsedTimer)
        {
            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;

            List<BasedController> tempControllers = GameObjectHolder.Instance.BasedControllerManager.Controllers;
            for (int i = 0; i < tempControllers.Count; ++i)
            {
                // Exact BannerController type only; every banner whose Status is On scores, so
                // holding two banners doubles the gain per tick.
                if (typeof(BannerController) == tempControllers[i].GetType())
                {
                    BannerController tempBannerController = tempControllers[i] as BannerController;
                    if (tempBannerController.Status == BannerController.TriggerStatus.On)
                    {
                        tempGameHUD.AddBannerScore(TickGameScore, tempBannerController.HeadAnchor.transform);
                        GameScore += TickGameScore;
                        // Example: tick 10, finish 100 and a score of 95 gives 105, which is
                        // clamped to 100.
                        GameScore = Mathf.Clamp(GameScore, 0, FinishGameScore);
                    }
                }
            }

            // Score in red over the target, for example 40 / 100.
            string tempScore = string.Format("<color=#ff0000>{0}</color> / {1}", GameScore, FinishGameScore);
            tempGameHUD.SetTargetScheduleText(tempScore);
            // Other listeners receive the clamped total after every tick, even when no banner
            // scored.
            EventCenter.Notify(GameEvent.CHECK_GAME_ACCUMULATED_SCORE, new AccumulatedScoreEventData(GameScore));
        }

        private void CheckGameFinish_AccumulatedScore(EventData pData)
        {
            // A FinishGameScore of 0 meets this condition on the first frame.
            if (GameScore >= FinishGameScore)
            {
                Time.timeScale = 0.1f;
                // Zeroing the score keeps the per-frame call from scheduling another ending timer
                // until the score reaches the target again.
                GameScore = 0;
                Timer the_next_timer = new CountDownTimer(
                    0.3f, // 等待時間
                    () =>
                    {
                        GameResult tempGameResult = GameResult.WIN;
                        // Time is frozen before the switch to the post-battle dialog.
                        Time.timeScale = 0;
                        GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
                        gameResultState.SetResult(tempGameResult);
                        ChangeToNextState(tempGameResult);
                    }
                );
                MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(the_next_timer);
            }
        }
        #endregion




        #region Applicaiton(Game Mode) : PVE - Escort Target



        private void EscortTargetFinish(EventData pData)
        {
            GameResult tempGameResult = GameResult.WIN;

            EscortTarget tempEscortTarget = TrueSyncHolder.Instance.GetEscortTarget();
            // The escort target and every living player-camp member call PlayTransfer, then the
            // escort target's helicopter runs the exit sequence.
            tempEscortTarget.PlayTransfer(null);
            List<CharacterInputController> GameMember = TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.PlayerCamp);
            foreach (CharacterInputController member in GameMember)
            {
                member.PlayTransfer(null);
            }
            HelicopterAndChangeToNextState(tempGameResult, tempEscortTarget.Helicopter);

        }
        #endregion








        /// <summary>
        /// 改變至下一個狀態前會有延遲效果(the_next_timer)
        /// </summary>
        /// <param name="gameResult"></param>
        private void SlowChangeToNextState(GameResult gameResult)
        {
            // Only the first call per entry goes through; later kills or checks that also meet a
            // win condition are dropped.
            if (HasTrigger) { return; }
            HasTrigger = true;

            // Clearing DialogType keeps a pending bomb from replaying on the next OnEnter.
            if (DialogType)
            {
                DialogType = false;
            }
            // Slow motion at a tenth of normal speed during the 0.3-second timer, then the result
            // is recorded and the state changes.
            Time.timeScale = 0.1f;
            Timer the_next_timer = new CountDownTimer(
                0.3f,
                () =>
                {
                    GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
                    gameResultState.SetResult(gameResult);
                    ChangeToNextState(gameResult);
                }
            );
            MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(the_next_timer);
        }
        private void BombPerform(BasedController Hostage)
        {
            // Time runs at normal speed for the bomb effect.
            Time.timeScale = 1;
            if (DialogType)
            {
                // Cleared at once so a later entry does not replay the bomb.
                DialogType = false;

            }
            // The effect object comes from the skill-hit cache and is placed on the hostage at
            // unit scale on the PROJECTILE_1 layer.
            GameObject PreEffect = GameObjectHolder.Instance.GetNextSkillHitCacheObject("Effect/[Effect_BP]/Effect_BP_39_04");
            PreEffect.transform.position = Hostage.transform.position;
            PreEffect.transform.localScale = new Vector3(1f, 1f, 1f);
            ParticleSystemAnimation temppPrev = PreEffect.AddComponent<ParticleSystemAnimation>();
            PreEffect.layer = LayerMask.NameToLayer("PROJECTILE_1");
            // TimeOutCallback below is hung on the ParticleSystemAnimation added to the effect,
            // whose time is set to 0.6.
            temppPrev.time = 0.6f;
            ParticleSystem tempParticleSystem = PreEffect.GetComponentInChildren<ParticleSystem>();
            temppPrev.TimeOutCallback = () =>
            {
                // Every enemy of the player camp dies and the hostage is hidden; with no enemy
                // dictionary the callback stops and no result is set.
                Dictionary<byte, CharacterInputController> tempCharDict = TrueSyncHolder.Instance.GetEnemysDict(GameplayCamp.PlayerCamp);

                if (tempCharDict == null)
                {
                    return;
                }
                foreach (CharacterInputController tempCharController in tempCharDict.Values)
                {
                    tempCharController.Die();
                }
                Hostage.gameObject.SetActive(false);
                GameResultState tempprev_gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
                tempprev_gameResultState.SetResult(GameResult.WIN);
                // Goes to GAME_RESULT directly, skipping ChangeToNextState and its
                // POST_BATTLE_DIALOG route for wins.
                processManager.ChangeState(ProcessManager.State.GAME_RESULT);
            };
            tempParticleSystem.Play();
        }

        private void HelicopterAndChangeToNextState(GameResult gameResult, GameObject Helicopter)
        {
            // The helicopter is optional; when given, its leave performance starts at 2 seconds,
            // and the state change follows at 3 seconds in both cases.
            if (Helicopter != null)
            {
                Timer new_timer = new CountDownTimer(2f, () =>
                {
                    Helicopter.GetComponent<HelicopterPerformanceController>().HelicopterLeftPerformance();
                }
                );
                MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(new_timer);
            }
            Timer the_next_timer = new CountDownTimer(
                3f,
                () =>
                {
                    GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
                    gameResultState.SetResult(gameResult);
                    ChangeToNextState(gameResult);
                }
            );
            MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(the_next_timer);
        }

        private void UpdateTurretDefense()
        {
            if (GameObjectHolder.Instance.BasedControllerManager.Controllers.Count == 0)
            {
                return;
            }

            VehicleController tempVehicleController;
            List<BasedController> tempControllers = GameObjectHolder.Instance.BasedControllerManager.Controllers;
            // Every managed controller is read as a VehicleController; the first one not broken
            // ends the check for this frame, so the loss fires only when all are broken.
            for (int i = 0; i < tempControllers.Count; ++i)
            {
                tempVehicleController = tempControllers[i] as VehicleController;
                if (!tempVehicleController.IsBroken) { return; }
            }

            OnAllVehicleBroken();
        }

        private void OnAllVehicleBroken()
        {
            GameHUD tempGameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
            tempGameHUD.SetGameMessage(1);
            GameResult tempGameResult = GameResult.LOSE;
            // Unlike SlowChangeToNextState there is no delay and no HasTrigger guard: time stops
            // and the state changes in the same call.
            Time.timeScale = 0f;
            GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
            gameResultState.SetResult(tempGameResult);
            ChangeToNextState(tempGameResult);
        }

        /// <summary>
        /// Registered for ESCAPE but empty; escape ends through OnEscapeExit or GAME_TIME_UP.
        /// </summary>
        private void UpdateEscape()
        {
        }

        private void OnEscapeExit_Fail(EventData pData)
        {
            if (HasTrigger) { return; }
            HasTrigger = true;

            // Running out of time in ESCAPE loses at once with time frozen.
            GameResult tempGameResult = GameResult.LOSE;
            Time.timeScale = 0f;
            GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
            gameResultState.SetResult(tempGameResult);
            ChangeToNextState(tempGameResult);
        }

        /// <summary>
        /// Assigned to each EscapeExit's OnCollision in OnEnter; the first contact wins and later
        /// ones return at the guard.
        /// </summary>
        public void OnEscapeExit()
        {
            if (HasTrigger) { return; }
            HasTrigger = true;

            List<CharacterInputController> GameMember = TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.PlayerCamp);
            foreach (CharacterInputController member in GameMember)
            {
                member.PlayTransfer(null);
            }

            GameResult tempGameResult = GameResult.WIN;
            // The helicopter used is the one from CampConfiguration.GetEscapeExit(), looked up
            // here rather than taken from the exit that was touched.
            HelicopterAndChangeToNextState(tempGameResult, GameObjectHolder.Instance.CampConfiguration.GetEscapeExit().Helicopter);


        }

        /// <summary>
        /// デスマッチ終了処理
        /// </summary>
        /// <param name="pData"></param>
        private void OnDeathmatchWin(EventData pData)
        {
            // Immediate win with time frozen, no delay and no HasTrigger check.
            GameResult tempGameResult = GameResult.WIN;
            Time.timeScale = 0;
            GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
            gameResultState.SetResult(tempGameResult);
            ChangeToNextState(tempGameResult);
        }

        /// <summary>
        /// リミテッドタイム勝利
        /// </summary>
        /// <param name="pData"></param>
        public void OnModeLimitedTimeTimeUp(EventData pData)
        {
            // Subscribed to GAME_PLAY_WIN in every mode, not only LIMITED_TIME.
            GameResult tempGameResult = GameResult.WIN;
            Time.timeScale = 0;
            GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
            gameResultState.SetResult(tempGameResult);
            ChangeToNextState(tempGameResult);
        }

        /// <summary>
        /// ゲーム終了処理
        /// </summary>
        /// <param name="pData"></param>
        private void OnQuitGamePlay(EventData pData)
        {
            // Subscribed to GAME_PLAY_LOSE; immediate loss with time frozen.
            GameResult tempGameResult = GameResult.LOSE;
            Time.timeScale = 0;
            GameResultState gameResultState = processManager.GetState(ProcessManager.State.GAME_RESULT) as GameResultState;
            gameResultState.SetResult(tempGameResult);
            ChangeToNextState(tempGameResult);
        }
        #endregion
        private void ShowGameModVIM()
        {
            // A stage listed in SpecialStageMessageData overrides the mode hint with the first
            // entry of its VIMs, parsed to an int.
            if (StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.ContainsKey(BattleData.Instance.CurStageID))
            {
                UIManager.SystemLogUI(StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.Find(BattleData.Instance.CurStageID).VIMs[0].ToInt(), VIM_KEY.GAME_START_VIM, 0);
                return;
            }


            // Otherwise each mode has a fixed message id; a mode without a case shows no hint.
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.HIJACKED_LEADERS:
                    UIManager.SystemLogUI(91132, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.HIJACKED_NUMBER:
                    UIManager.SystemLogUI(91136, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.SEND_BOMB:
                    UIManager.SystemLogUI(91141, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.DEATHMATCH:
                    UIManager.SystemLogUI(91157, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.LIMITED_TIME:
                    UIManager.SystemLogUI(91155, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.CHAOS:
                    UIManager.SystemLogUI(91159, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.KING_OF_THE_HILL:
                    UIManager.SystemLogUI(91145, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.ACCUMULATED_SCORE:
                    UIManager.SystemLogUI(91150, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.TURRET_DEFENSE:
                    UIManager.SystemLogUI(VIM_TURRET_DEFENSE, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.ESCAPE:
                    UIManager.SystemLogUI(91192, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.GUISE_LEADER:
                    UIManager.SystemLogUI(91172, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.ESCORT_LEADER:
                    UIManager.SystemLogUI(91173, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.ELECTRIC_TOWER:
                    UIManager.SystemLogUI(91174, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.FIND_TREASURE:
                    UIManager.SystemLogUI(91175, VIM_KEY.GAME_START_VIM, 0);
                    break;
                case GameMode.KILL_BOSS:
                    UIManager.SystemLogUI(91195, VIM_KEY.GAME_START_VIM, 0);
                    break;
            }
        }

        /// <summary>
        /// 取得遊戲結果，轉換至下一個狀態
        /// </summary>
        /// <param name="pGameResult"></param>
        private void ChangeToNextState(GameResult pGameResult)
        {
            // WIN goes to POST_BATTLE_DIALOG and LOSE to GAME_RESULT; any other result value
            // changes no state but still clears IsStartBattle.
            if (pGameResult == GameResult.WIN)
            {
                ChangeStateOnWin();
            }
            else if (pGameResult == GameResult.LOSE)
            {
                ChangeStateOnLose();
            }

            IdleState.IsStartBattle = false;
        }

        // change to `PostBattleDialogState`
        private void ChangeStateOnWin()
        {
            processManager.ChangeState(ProcessManager.State.POST_BATTLE_DIALOG);
        }

        // change to `GameResultState`
        private void ChangeStateOnLose()
        {
            processManager.ChangeState(ProcessManager.State.GAME_RESULT);
        }

        // フレームレートに応じてAIアップデートレートを変更する
        private void UpdateAIUpdateRate()
        {
            float fps = MonoBehaviorSingleton<Framerate>.Instance.fps;
            float updatetime;
            // Higher frame rates get shorter AI intervals: 30 fps or more gives 0.5, 28 to under
            // 30 gives 1, 25 to under 28 gives 1.3, 20 to under 25 gives 1.6, and below 20 gives
            // 2. Example: 26 fps sets 1.3.
            if (fps >= 30f)
            {
                updatetime = 0.5f;
            }
            else if (fps >= 28f)
            {
                updatetime = 1f;
            }
            else if (fps >= 25f)
            {
                updatetime = 1.3f;
            }
            else if (fps >= 20f)
            {
                updatetime = 1.6f;
            }
            else
            {
                updatetime = 2f;
            }
            // Written only when the value differs, compared with MathUtil.FloatEqual rather than
            // ==.
            if (!MathUtil.FloatEqual(updatetime, AIController.NoneControlerUpdateTimeOutTime))
            {
                AIController.NoneControlerUpdateTimeOutTime = updatetime;
            }
        }


        #endregion
        /// <summary>
        /// Points BombHostage at the controller GetController returns for byte 0 without setting
        /// DialogType, so the bomb plays on OnEnter only if DialogType is already true.
        /// </summary>
        public void DebugSetBombHostage()
        {
            BasedController tempController = GameObjectHolder.Instance.BasedControllerManager.GetController((byte)0);
            BombHostage = tempController;
            // The bomb plays where the camp-0 controller stands; a stage without one goes straight to the result.
            if (tempController == null) { DialogType = false; }
        }
    }


}
