/*
 * Drives the escorted leader as a NavMeshAgent walking toward a target collider. Initialize builds
 * the agent, collider, health component, ground ring and helicopter at the destination. When the
 * game start event fires, EscortTargetStartRun attaches an AI controller. It reports three
 * situations through callbacks: enemies near, no enemies, and no escorting partner. Those
 * callbacks switch the Run animation, stop or resume the agent, show comic dialog lines and system
 * messages, and announce arrival. Dead slows time and reports a loss after a short delay, and
 * PlayTransfer plays the arrival effect.
 */
using System;
using System.Collections.Generic;
using Gunplay.Character;
using Gunplay.UI;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.Game;
using EvtaRio.Library;
using SystemMessage;
using UnityEngine;
using UnityEngine.AI;

namespace Gunplay.Game
{
    public class EscortTarget : BasedController
    {
        private Collider TargetPosition;
        private NavMeshAgent Agent;
        private Animator animator;
        private GameHUD gameHUD;
        private List<DialogAnimation> ListComicDialog;
        private GameObject GroundTarget;
    
        public GameObject Helicopter;  
        /// <summary>
        /// Which dialog line set was shown last. It is 2 before any event, 1 after enemies appear
        /// and 0 otherwise. This value keeps the enemy dialog from being shown again while enemies
        /// stay near.
        /// </summary>
        private int DialogLinesType = 2;  
        private const float GROUND_OBJECT_Y_OFFSET = 0.01f;

        public EscortTargetAnimType escortTargetAnimType = EscortTargetAnimType.StopRun;
        
        public enum EscortTargetAnimType
        {
            Run,
            StopRun,
            Death
        }

        public void Initialize(Collider targetPosition)
        {
            gameObject.layer = LayerMask.NameToLayer("CAMP_0");
            
            TargetPosition = targetPosition;
        
            Agent = gameObject.AddComponent<NavMeshAgent>();

            // Speed 0 keeps the leader in place until NotHaveEnemyEvent sets the configured move
            // speed. The 0.5 stopping distance matches the arrival threshold used there.
            Agent.speed = 0;
            Agent.radius = 1.5f;
            Agent.angularSpeed = 360f;
            Agent.acceleration = 250f;
            Agent.stoppingDistance = 0.5f;

            Agent.SetDestination(targetPosition.transform.position);
            // Movement begins only when the game start event fires. OnDestroy removes this static
            // subscription.
            CharacterInputController.OnGameStartEvent += EscortTargetStartRun;

            animator = gameObject.GetComponentInChildren<Animator>();

            //===修正路徑設定===//
            var boxCollider = gameObject.AddComponent<BoxCollider>();
            // The trigger box spans from y 0 to 8 with a 3×3 footprint. The kinematic Rigidbody
            // lets Unity report trigger contacts for it.
            boxCollider.center = new Vector3(0, 4, 0);
            boxCollider.size = new Vector3(3, 8, 3);
            boxCollider.isTrigger = true;
            gameObject.AddComponent<Rigidbody>().isKinematic = true;

            //==隊長血包加上身體碰撞==//
            var escortTargetCharacter = gameObject.AddComponent<EscortTargetCharacter>() as EscortTargetCharacter;
            SetEscortTargetCharacter(escortTargetCharacter);

            //==獲取到隊長==//
            TrueSyncHolder.Instance.SetEscortTarget(this);

            //Add 地面光圈
            GroundTarget = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(GameObjectHolder.EscortLeaderGroundTargetName);
            GroundTarget.transform.SetParent(transform);
            GroundTarget.transform.localPosition = new Vector3(0,GROUND_OBJECT_Y_OFFSET,0);
            
            //添加直升機
            GameObject helicopterRoot = new GameObject();
            helicopterRoot.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            helicopterRoot.transform.position = targetPosition.transform.position;
            helicopterRoot.transform.localScale = new Vector3(5, 5, 1);
            helicopterRoot.name = "HelicopterRoot";

            Helicopter = Instantiate(Resources.Load("Prefab/GroundMark/HelicopterPerformance") as GameObject);
            Helicopter.transform.SetParent(helicopterRoot.transform,false);
        }

        #region ----Set SetEscortTargetCharacter----
        private void SetEscortTargetCharacter(EscortTargetCharacter etc)
        {
            // Health comes from the stage's first value, and the component is put on the player
            // camp.
            etc.HPData = new BaseMinMaxValue(MatchData.Instance.GetStageValue1());
            etc.root = this;
            etc.Camp = GameplayCamp.PlayerCamp;
            etc.SetHeadAnchor(gameObject.GetComponent<LeaderStateController>().GetHeadAnchor());
        }
        #endregion

        private void EscortTargetStartRun()
        {
            escortTargetAnimType = EscortTargetAnimType.Run;
            
            AIEscortTargetController aIEscortTargetController = gameObject.AddComponent<AIEscortTargetController>();
            // The two radii come from config. The first is the alert radius for enemies and the
            // second is the escort radius for partners. These feed the AI controller that invokes
            // the three event methods below.
            aIEscortTargetController.Init(HaveEnemyEvent, NotHaveEnemyEvent, NotHavePartnerEvent, CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Escort_Target_Alert_Radius").GetValueToFloat(), CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Escort_Target_Escort_Radius").GetValueToFloat());

            //===>>>dialog===//
            GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
            // Dialog bubbles are anchored at the leader's head, and the event methods show their
            // line sets.
            ListComicDialog = gameHUD.InitializeComicDialog(GameplayCamp.PlayerCamp, gameObject.GetComponent<LeaderStateController>().GetHeadAnchor());
        }

        
        private void HaveEnemyEvent()
        {
            if (escortTargetAnimType == EscortTargetAnimType.Death)
                return;
            
			// Dialog and the 91182 message appear only on the change into the enemy state. While
			// DialogLinesType stays 1, repeated calls just keep the leader stopped.
			if (ListComicDialog != null && DialogLinesType != 1)
			{
				if(!SystemMessage.SystemManger.ContainsKey(VIM_KEY.ESCORT_TARGET_HAVE_ENEMY))
				{
                //===跳出追蹤提示===
                	UIManager.SystemLogUI(91182, VIM_KEY.ESCORT_TARGET_HAVE_ENEMY, 0);
				}
                DialogLinesType = 1;
				for (int i = 0; i < ListComicDialog.Count; i++)
				{
					ListComicDialog[i].Show(DialogLinesType);
				}
			}

            escortTargetAnimType = EscortTargetAnimType.StopRun;
            animator.SetBool("Run", false);
            Agent.Stop();
        }

        private void NotHavePartnerEvent()
        {
            if (escortTargetAnimType == EscortTargetAnimType.Death)
                return;
            
            // Dialog shows only if the leader was running, so it appears once when the leader
            // halts for lack of partners.
            if (ListComicDialog != null && animator.GetBool("Run"))
	        {
		        if(!SystemMessage.SystemManger.ContainsKey(VIM_KEY.ESCORT_TARGET_NOT_HAVE_PARTNER))
		        {
			        //===跳出追蹤提示===///
			        UIManager.SystemLogUI(91181, VIM_KEY.ESCORT_TARGET_NOT_HAVE_PARTNER, 0);
		        }
				DialogLinesType = 0;
				for (int i = 0; i < ListComicDialog.Count; i++)
				{
					ListComicDialog[i].Show(DialogLinesType);
				}
			}

            escortTargetAnimType = EscortTargetAnimType.StopRun;
			animator.SetBool("Run", false);
            Agent.Stop();
        }

        private void NotHaveEnemyEvent()
        {
            // This callback checks the animator's Death flag rather than escortTargetAnimType.
            if (animator.GetBool("Death"))
                return;
            
            // Within 0.5 units of the destination counts as arrival. The leader stops and the
            // arrival event is sent on each call made while it is there.
            if (Mathf.Abs(Agent.remainingDistance) <= 0.5f)
            {
                if(!SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_LEADER))
                {
                    //===跳出追蹤提示===///
                    UIManager.SystemLogUI(91183, VIM_KEY.ENTER_LEADER, 0);
                }

                escortTargetAnimType = EscortTargetAnimType.StopRun;
                
                animator.SetBool("Run", false);
                Agent.Stop();
                
                EvtaRio.Library.EventCenter.Notify(GameEvent.GAME_ESCORT_TARGET_ARRIVAL, (EventData)null);
            }
            else
            {
                // On resuming from a stop, pending no-partner and enemy messages are cleared so
                // they can show again, and the calm dialog is shown.
                if (ListComicDialog != null && !animator.GetBool("Run"))
                {
                    if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ESCORT_TARGET_NOT_HAVE_PARTNER))
                    {
                        SystemMessage.SystemManger.Remove(VIM_KEY.ESCORT_TARGET_NOT_HAVE_PARTNER);
                    }

                    if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ESCORT_TARGET_HAVE_ENEMY))
                    {
                        SystemMessage.SystemManger.Remove(VIM_KEY.ESCORT_TARGET_HAVE_ENEMY);
                    }

                    DialogLinesType = 0;
                    for (int i = 0; i < ListComicDialog.Count; i++)
                    {
                        ListComicDialog[i].Show(DialogLinesType);
                    }
                }

                escortTargetAnimType = EscortTargetAnimType.Run;
                animator.SetBool("Run", true);
            }

            // Only a running leader gets the configured speed and resumes. The arrival branch
            // cleared Run, so an arrived leader stays stopped.
            if (animator.GetBool("Run"))
            {
                Agent.speed = CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance
                    .Find("Leader_Move_Speed")
                    .GetValueToFloat();
                Agent.Resume();
            }
        }

        private void Update()
        {
            // Development builds only: the V key plays the death animation and halts the leader
            // without running Dead or reporting a loss.
            if (UnityEngine.Debug.isDebugBuild && Input.GetKeyDown(KeyCode.V))
            {
                animator.SetBool("Death", true);
                escortTargetAnimType = EscortTargetAnimType.Death;

                Agent.speed = 0;
            }
        }

        //==隊長死亡==//
        public void Dead()
        {
            animator.SetBool("Death", true);
            escortTargetAnimType = EscortTargetAnimType.Death;

            Agent.speed = 0;
            
            Agent.enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            // Invoke runs on scaled time, so at timeScale 0.1 the 0.3 second delay lasts about 3
            // real seconds of slow motion before the loss is reported.
            Time.timeScale = 0.1f;
            Invoke("OnDead", 0.3f);
        }

        void OnDead()
        {
            EvtaRio.Library.EventCenter.Notify(GameEvent.GAME_PLAY_LOSE, (EventData)null);
        }


        void OnDestroy()
        {
            // Removes the static game start subscription so the event no longer calls into a
            // destroyed leader.
            CharacterInputController.OnGameStartEvent -= EscortTargetStartRun;
        }

        /// <summary>
        /// 護送護具抵達陣營的動畫表演
        /// </summary>
        public override void PlayTransfer(Action Callback)
        {
            //=====位置=====//
            var cache = GameObjectHolder.Instance.GetNextSkillHitCacheObject(GameObjectHolder.ReviveName);
            // A cached revive effect is placed at the leader and put on the PROJECTILE_1 layer.
            // Its ParticleSystemAnimation is added if missing and reused otherwise.
            cache.transform.position = gameObject.transform.position;
            var UIPSA = cache.GetComponent<ParticleSystemAnimation>();
            if (UIPSA == null)
                UIPSA = cache.AddComponent<ParticleSystemAnimation>();
            cache.layer = LayerMask.NameToLayer("PROJECTILE_1");
            UIPSA.time = 0.8f;
            var particle = cache.GetComponentInChildren<ParticleSystem>();
            // When the animation's timeout callback runs, it hides the leader, calls the caller's
            // Callback if there is one, and stops the effect.
            UIPSA.TimeOutCallback = () =>
            {
                gameObject.SetActive(false);
                if (Callback != null)
                    Callback();
                UIPSA.Stop();
            };
            particle.Play();
        }
    }
}
