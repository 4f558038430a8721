/*
 * Drives one AI unit. It builds movement, attack and banner helpers plus three flow handlers.
 * Then, on a throttled schedule, it walks each inherited flow and sends the current node's eventID
 * to a handler chosen by numeric range. Targets live in the helpers and are reached through this
 * object's wrapper methods. Update times are staggered per unit, either by ID or by a shared
 * counter, and events in one range rebuild the helpers and end the pass.
 */
using Gunplay.Game;
using EvtaRio.Library;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIController : AIState
    {
        private AIMovement aiMovement;
        private AIAttack aiAttack;
        private AIBanner aiBanner;

        private AIFlowDecision flowDecision;
        private AIFlowProcess flowProcess;
        private AIFlowDefault flowDefault;
        
        //避免特殊情況下一次執行2次 reset
        private bool canRestOnec = false;

        private static float NextStartUpdateRateTime = 0f;
        private float LastUpdateTime = 0;
        private float UpdateTimeOutTime = 0.2f;
        /// <summary>
        /// 玩家金錢研發控制器 0.2f
        /// </summary>
        public static float ControlerUpdateTimeOutTime = 0.2f;
        /// <summary>
        /// 電腦金錢研發控制器 0.5f, 其他單位控制器 0.5f
        /// </summary>
        public static float NoneControlerUpdateTimeOutTime = 0.5f;
        private static float UpdateRateTime = 0.1f;
        public static bool HasStart = false;

        public CharacterInputController Character { get; private set; }
        public Vector3 BornPosition { get; set; }

        /// <summary>
        /// AIModes is a comma-separated ID list, e.g. "101,205". The first Init builds the helpers
        /// when no flow exists yet, and later IDs only add modes. Camp 0 units start after
        /// Time.time + ID * 0.1, so ID 3 waits 0.3 s; other units take the shared staggered offset.
        /// </summary>
        public AIController( int AIID, string AIModes, CharacterInputController character) : base(AIID)
        {
            this.Character = character;
            this.BornPosition = this.Character.transform.position;

            foreach ( int playAIID in AIModes.ToArrayInt(new char[] { ',' }))
            {
                Init(playAIID);
            }

            if (character.Camp == 0)
            {
                LastUpdateTime = Time.time + character.ID * 0.1f;
            }
            else
            {
                SetNoneControlerAIUpdateRate();
            }
        }

        public int BannerIndex
        {
            get
            {
                return aiBanner.BannerIndex;
            }
            set
            {
                aiBanner.BannerIndex = value;
            }
        }
        public float CurrentTime { get; set; }
        /// <summary>
        /// With the default rates the offsets cycle 0, 0.1, 0.2, 0.3, 0.4 s: after the fifth unit
        /// the static counter reaches 0.5 and wraps to 0.
        /// </summary>
        public void SetNoneControlerAIUpdateRate()
        {
            LastUpdateTime = Time.time + NextStartUpdateRateTime;
            NextStartUpdateRateTime += UpdateRateTime;
            if (NextStartUpdateRateTime >= NoneControlerUpdateTimeOutTime)
            {
                NextStartUpdateRateTime = 0;
            }
        }

        /// <summary>
        /// Rebuilding (isAddMode false, or no flow yet) replaces every helper, so locked targets
        /// and BannerIndex return to their defaults, and makes AIModeID the main mode; otherwise
        /// the mode is only added.
        /// </summary>
        public void Init( int AIModeID, bool isAddMode = true)
        {
            if (isAddMode == false || listFlow.Count <= 0)
            {
                aiMovement = new AIMovement();
                aiAttack = new AIAttack();
                aiBanner = new AIBanner(this);

                flowDecision = new AIFlowDecision(this);
                flowProcess = new AIFlowProcess(this);
                flowDefault = new AIFlowDefault(this);

                mainAIModeID = AIModeID;
            }

            InitAIMode(AIModeID, isAddMode);
        }

        /// <summary>
        /// Rewinds the first flow to node 0 and flags the next UpdateFlow pass to leave that flow
        /// untouched once.
        /// </summary>
        public void ResetMainAI()
        {
            listFlow[0].nowNodeID = 0;
            canRestOnec = true;
        }

        public Vector3 GetNextPosition()
        {
            return aiMovement.GetNextPosition();
        }

        public void UpdateFlow()
        {
            // HasStart is static, so this one flag gates every AI unit.
            if (HasStart == false)
            {
                return;
            }

            if (Time.time < LastUpdateTime)
            {
                return;
            }

            // Advancing LastUpdateTime from its previous value rather than from Time.time keeps
            // each unit's stagger offset; after a stall, successive calls keep running until the
            // schedule catches up.
            if (Character.Camp == 0)
            {
                LastUpdateTime += ControlerUpdateTimeOutTime;
            }
            else
            {
                LastUpdateTime += NoneControlerUpdateTimeOutTime;
            }

            ResetState();

            for (flowIndex = 0; flowIndex < listFlow.Count; flowIndex++)
            {
                if (flowIndex == 0 && canRestOnec)
                {
                    canRestOnec = false;
                }
                else
                {
                    // Each flow keeps running nodes until NowFlowNode is one already marked isRun;
                    // the cap of 100 stops a chain of nodes that keeps handing over to unrun
                    // nodes.
                    int lockedCount = 0;
                    while (NowFlowNode.isRun == false && lockedCount < 100)
                    {
                        lockedCount++;
                        // Marking before dispatch means a node reached again in this pass ends the
                        // while loop instead of running twice.
                        NowFlowNode.isRun = true; //小心進到無窮迴圈

                        int eventID = NowFlowNode.eventID;

                        //如果名稱是階段切換
                        if (eventID > 30000 && eventID < 40000)
                        {
                            // Bounds are exclusive, so 30001 to 39999 land here: the flow rewinds
                            // to node 0, the mode is rebuilt only if it differs from mainAIModeID,
                            // and returning skips all later flows this pass.
                            listFlow[flowIndex].nowNodeID = 0;

                            if (mainAIModeID != eventID)
                            {
                                Init(eventID, false);
                            }

                            return; //結束掉
                        }

                        // Ranges are exclusive at both ends: 20001–29999 and 2000001–2999999 go to
                        // the decision handler; 10001–19999, 1000001–1999999 and 3000001–3999999
                        // go to the process handler; anything below 10000 goes to the default
                        // handler. Exact bounds such as 10000 or 20000, and values from 40000 to
                        // 1000000, reach the error log.
                        if (eventID > 20000 && eventID < 30000)
                        {
                            flowDecision.UpdateFlow(eventID);
                        }
                        else if (eventID > 10000 && eventID < 20000)
                        {
                            flowProcess.UpdateFlow(eventID);
                        }
                        else if (eventID > 2000000 && eventID < 3000000)
                        {
                            flowDecision.UpdateFlow(eventID);
                        }
                        else if (eventID > 1000000 && eventID < 2000000)
                        {
                            flowProcess.UpdateFlow(eventID);
                        }
                        else if (eventID > 3000000 && eventID < 4000000)
                        {
                            flowProcess.UpdateFlow(eventID);
                        }
                        else if (eventID < 10000)
                        {
                            flowDefault.UpdateFlow(eventID);
                        }
                        else
                        {
                            Debug.LogError("編號 " + eventID + " 超出範圍, 請檢查是否有區塊沒初始化. ");
                        }

                        if (listFlow[flowIndex].IsError())
                        {
                            //如果自己是在看戲的, 就會進到這裡, 而且是在敵軍全滅的瞬間
                            Debug.LogError(Character.name + " 不明原因, AI 流程錯誤, 這邊需要追蹤!!", Character);
                        }
                    }

                    if (lockedCount >= 100)
                        Debug.LogError("AI 無窮迴圈！");
                }
            }
        }

        //只給攻城完 或是 狩獵完的重置目標的地方
        public void SetMovementTarget(GameObject target)
        {
            aiMovement.SetTargetLocked(target);
        }

        public void SetMovementTarget(Vector3 position)
        {
            aiMovement.SetTargetLocked(position);
        }

        public void RandomAndRecalculateTargetPosition()
        {
            aiMovement.RandomAndRecalculateTargetPosition();
        }

        public GameObject GetMovementTarget()
        {
            return aiMovement.GetMovementTarget();
        }

        public void SetBannerTarget(BannerController targetController)
        {
            this.aiBanner.SetBannerTarget(targetController);
        }

        public BannerController GetBannerTarget()
        {
            return aiBanner.GetBannerTarget();
        }

        public Vector3 GetMovementTargetPosition()
        {
            return aiMovement.GetMovementTargetPosition();
        }

        /// <summary>
        /// Uses exact float equality on x and z only and ignores height, so the unit counts as
        /// arrived only when it sits exactly on the horizontal position GetNextPosition returns.
        /// </summary>
        public bool ArriveAtDestination()
        {
            return aiMovement.GetNextPosition().x == Character.transform.position.x
                && aiMovement.GetNextPosition().z == Character.transform.position.z;
        }

        public void RememberMovementTargetPosition()
        {
            aiMovement.RememberMovementTargetPosition();
        }

        public bool TargetPositionIsChanged()
        {
            return aiMovement.TargetPositionIsChanged();
        }

        /// <summary>
        /// Goes through the controller setter, so the attack object follows the controller and a
        /// null argument clears both.
        /// </summary>
        public void SetAttackTarget( CharacterInputController targetCharacter)
        {
            aiAttack.SetTargetLockedController(targetCharacter );
        }

        public CharacterInputController GetAttackTarget()
        {
            return aiAttack.GetTargetLockedController();
        }

        public void SetAttackEscortTarget(EscortTarget targetCharacter)
        {
            aiAttack.SetEscortTargetLocked( targetCharacter.gameObject );
        }

        /// <summary>
        /// Returns null when nothing is locked; otherwise it returns the locked object's
        /// EscortTarget component, which Unity's GetComponent gives as null if the object has none.
        /// </summary>
        public EscortTarget GetAttackEscortTarget()
        {
            if (aiAttack.GetTargetLocked() != null)
            {
                return aiAttack.GetEscortTargetLocked();
            }
            return null;
        }

        /// <summary>
        /// 檢查自己是不是在狩獵點的範圍內
        /// </summary>
        public bool CheckSelfIsInTheBannerTargetRange()
        {
            return aiBanner.CheckSelfIsInTheBannerTargetRange();
        }
    }
}
