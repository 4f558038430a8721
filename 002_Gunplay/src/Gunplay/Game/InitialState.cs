/*
 * First state of the GamePlay scene: builds the match. It reads the formation, creates the match
 * data and the HUD, loads the camp configuration and scene obstacles, creates the characters, warms
 * the effect pools, places the scene objects and the mode's objectives, then marks the match
 * initialized so the characters start their synced initialization. Once the model of every squad
 * character has loaded it announces ALL_RESOURCES_LOADED and goes on to the pre-battle dialog.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using Gunplay.AI;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.UI;
using TrueSync;

namespace Gunplay.Game
{
    public class InitialState : GameBaseState
    {
        public static bool IsInit = false;

        private List<CharacterInputController> Characters;

        public InitialState(ProcessManager pProcessManager) : base(pProcessManager) { }

        public override void OnEnter()
        {
            IsInit = false;
            AIController.HasStart = false;
            // The kill and spawn counts are static; a new battle starts them from 0.
            EnemyGroupObject.ResetEnemyID();
            EnemyGroupObject.ResetCurModeAmount();
            EnemyGroupObject.ResetElectrTowerNum();
            EnemyGroupObject.ResetBOSSNum();

            MatchData.Instance.InitFormationData();
            GameDataHolder.Instance.DoInitialization();
            UIService.CleanFlyEffectLoopList();

            // The pool comes first: the HUD pools its "Miss" text.
            GameObjectHolder holder = GameObjectHolder.Instance;
            holder.Initialize();

            GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;

            holder.InitializeCamps();
            holder.InitializeScene();
            TrueSyncHolder.Instance.DoInitialization();
            // The HUD's objective text counts the characters of the sync manager (CHAOS), so it comes after it.
            gameHUD.DoInitialization();
            UIManager.HideUI(gameHUD);

            holder.InitializeProjectiles();
            holder.InitializeGeneralBulletEffects();
            holder.InitializeStageRandomBuff();
            holder.InitializeDropEffectCacheRoots();
            foreach (TSPlayerInfo playerInfo in TrueSyncHolder.Instance.Players)
            {
                PlayerStaticDataInfo info = MatchData.Instance.GetPlayerStaticDataInfo(playerInfo.Id);
                holder.InitializeSkillCaches(info.camp, info.playerID, info.charID);
            }

            holder.InitializeSceneObjects();
            holder.CreateSceneObjects();
            InitializeGameMode(holder);

            Characters = new List<CharacterInputController>(TrueSyncHolder.Instance.GetPlayerDict().Values);
            foreach (CharacterInputController cic in Characters)
            {
                cic.OnSceneReady();
            }

            AudioController.Instance.PlayMusic(MatchData.Instance.GetStageBGM(), true);
            IsInit = true;
        }

        public override void OnProcess()
        {
            foreach (CharacterInputController cic in Characters)
            {
                if (!cic.IsSpawnModelDone)
                {
                    return;
                }
            }

            EventCenter.Notify(GameEvent.ALL_RESOURCES_LOADED);
            processManager.ChangeState(ProcessManager.State.PRE_BATTLE_DIALOG);
        }

        private void InitializeGameMode(GameObjectHolder pHolder)
        {
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.HIJACKED_LEADERS:
                case GameMode.SEND_BOMB:
                    pHolder.InitializeLeaders();
                    break;
                case GameMode.HIJACKED_NUMBER:
                    pHolder.InitializeMoreLeaders();
                    break;
                case GameMode.TURRET_DEFENSE:
                    pHolder.InitializeVehicles();
                    break;
                case GameMode.ESCORT_LEADER:
                    pHolder.InitializeEscortTarget();
                    break;
                case GameMode.GUISE_LEADER:
                    pHolder.InitializeGuiseLeader();
                    break;
                case GameMode.FIND_TREASURE:
                    pHolder.InitializeFindTreasure();
                    break;
            }
        }
    }
}
