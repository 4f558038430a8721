/*
 * Moves a player character each simulation tick from the latest movement input, snaps the result
 * onto the NavMesh, and runs three active-skill cooldown slots. SyncInput supplies movement input
 * and SyncUseSkill queues skill use. Update consumes both: it applies any pending teleport from
 * the base class, moves, and publishes Heading to the base-class collision code and the weapon
 * reference. It then fires queued skills and ticks their cooldowns. InitSkill must run before a
 * skill is queued, because firing one writes into the cooldown lists by slot index.
 */
namespace Gunplay.Game
{
    using System;
    using System.Collections.Generic;
    using TrueSync;
    using UnityEngine;
    using UnityEngine.AI;
    using Gunplay.Data;
    using Gunplay.Character;

    public class CharacterPhysicalSimulator : PhysicalSimulator
    {
        private CharacterUnit Unit;

        public Action<int, SkillData> UseSkillCallback;

        public Action<int, FP> SkillCDUpdateCallback;

        private CharacterMovementInput MovementInput;

        private List<FP> SkillDefaultCDList;

        /// <summary>
        /// Remaining cooldown per slot; 0 means ready or never used, and the cooldown loop in
        /// Update skips those slots.
        /// </summary>
        private List<FP> SkillCurCDList;

        /// <summary>
        /// Skills queued by SyncUseSkill, keyed by slot, waiting for the next Update to fire them.
        /// </summary>
        private Dictionary<int, SkillData> UsedSkillDataDict = new Dictionary<int, SkillData>();

        /// <summary>
        /// Search radius in world units for NavMesh.SamplePosition; a step landing farther than
        /// this from the mesh is not applied.
        /// </summary>
        private const float MAX_DISTANCE = 1f;

        private NavMeshHit _navMeshHit;

        private Vector3 _closestPointOnNavMesh;

        private TSVector _originalPosition;

        public CharacterPhysicalSimulator(string pName, TSVector pCurrentPosition) : base(pName, pCurrentPosition)
        {
        }

        public WeaponReference WeaponReference { get; set; }

        /// <summary>
        /// 初始化技能
        /// </summary>
        /// <param name="pUnit"></param>
        public void InitSkill(CharacterUnit pUnit)
        {
            this.Unit = pUnit;

            //記錄技能的CD時間
            this.SkillDefaultCDList = new List<FP>();
            // Full cooldown per slot, indexed 0 to 2 like the skills; an empty slot gets 1, which
            // keeps GetSkillCDPercentage dividing by a non-zero value.
            this.SkillDefaultCDList.Add(pUnit.ActiveSkill1 != null ? pUnit.ActiveSkill1.ActiveCD : 1);
            this.SkillDefaultCDList.Add(pUnit.ActiveSkill2 != null ? pUnit.ActiveSkill2.ActiveCD : 1);
            this.SkillDefaultCDList.Add(pUnit.ActiveSkill3 != null ? pUnit.ActiveSkill3.ActiveCD : 1);

            //目前技能的CD時間
            this.SkillCurCDList = new List<FP>() {0, 0, 0};
        }

        public override void SyncInput(object pInputParameter)
        {
            this.MovementInput = (CharacterMovementInput) pInputParameter;
        }

        public void SyncUseSkill(int pSkillIndex, SkillData pSkillData)
        {
            if (pSkillData != null)
            {
                // Dictionary.Add throws ArgumentException if the same slot is queued twice before
                // Update clears the queue; a null skill is dropped.
                this.UsedSkillDataDict.Add(pSkillIndex, pSkillData);
            }
        }

        public FP GetSkillCDPercentage(int skillIndex)
        {
            // Fraction of cooldown left: 1 right after use, falling to 0. Example: default 5 with
            // 2 seconds elapsed leaves 3, giving 0.6.
            return this.SkillCurCDList[skillIndex] / this.SkillDefaultCDList[skillIndex];
        }

        public override void Update(FP pDeltaTime, TSVector pCurrentPosition)
        {
            //根據目前移動狀態執行更新
            this.UpdateNewPositionIfNeeded(ref pCurrentPosition);

            //記錄執行此次移動前的位置
            this._originalPosition = pCurrentPosition;

            //計算移動量
            FP moveDistanceX = this.MovementInput.X * (this.Speed * pDeltaTime);
            // Example: input X of 1 with Speed 4 and a 0.05 s tick moves 0.2 units along x; Speed
            // is whatever SetSpeed last stored.
            FP moveDistanceZ = this.MovementInput.Z * (this.Speed * pDeltaTime);

            //自動移動中的話強制停下
            if (this.Agent != null && this.Agent.isActiveAndEnabled && (moveDistanceX != 0 || moveDistanceZ != 0))
            {
                // Any non-zero manual input halts the agent and drops its path before the manual
                // step is applied.
                this.Agent.Stop();
                this.Agent.ResetPath();
            }

            //把移動量疊加上目前位置
            pCurrentPosition.x += moveDistanceX;
            pCurrentPosition.z += moveDistanceZ;

            
            //偵測新的位置是否還在NavMesh範圍內
            if (NavMesh.SamplePosition(pCurrentPosition.ToVector(), out this._navMeshHit, MAX_DISTANCE, NavMesh.AllAreas))
            {
                //以畫面上最接近此位置的NavMesh上的資料更新位置
                this._closestPointOnNavMesh = this._navMeshHit.position;
                // Replaces the stepped position with the nearest mesh point, so the position
                // passed to UpdateMovement lies on the NavMesh.
                pCurrentPosition = this._closestPointOnNavMesh.ToTSVector();

                //更新移動狀態
                this.UpdateMovement(pCurrentPosition);

                //計算最終位移量(用來更新角色面對方向)
                this.Heading = pCurrentPosition - this._originalPosition;
            }
            
            // When sampling found no mesh point, Movement and Heading keep last tick's values, and
            // the weapon still receives that old Heading.
            if (this.WeaponReference != null)
            {
                this.WeaponReference.CharMovementTSVector = this.Heading;
            }

            //更新技能使用狀態
            if (this.UsedSkillDataDict.Count > 0)
            {
                // Callbacks fire in dictionary enumeration order; with no UseSkillCallback a
                // queued skill is discarded without starting its cooldown, because the queue is
                // cleared either way.
                foreach (var kv in this.UsedSkillDataDict)
                {
                    var index = kv.Key;
                    var skillData = kv.Value;

                    if (this.UseSkillCallback != null)
                    {
                        this.UseSkillCallback(index, skillData);
                        // Starting the cooldown sets the slot to its full length, which the loop
                        // below already shortens by this same tick's delta.
                        this.SkillCurCDList[index] = this.SkillDefaultCDList[index];
                    }
                }
                this.UsedSkillDataDict.Clear();
            }

            //更新技能CD狀態
            if (this.SkillCurCDList != null)
            {
                for (int i = 0; i < this.SkillCurCDList.Count; i++)
                {
                    //CD完成或沒開始過CD都直接跳過
                    if (this.SkillCurCDList[i] == 0)
                        continue;
                    this.SkillCurCDList[i] -= pDeltaTime;
                    if (this.SkillCurCDList[i] <= 0)
                    {
                        // Clamps overshoot: 0.1 left minus a 0.25 s tick gives -0.15, stored as 0,
                        // and the callback below still reports 0 for that tick.
                        this.SkillCurCDList[i] = 0;
                    }
                    if (this.SkillCDUpdateCallback != null)
                    {
                        this.SkillCDUpdateCallback(i, this.GetSkillCDPercentage(i));
                    }
                }
            }
        }
        

        /// <summary>
        /// 此技能是否CD完成可使用
        /// </summary>
        /// <param name="skillIndex"></param>
        /// <returns></returns>
        public bool SkillIsReady(int skillIndex)
        {
            // Also true for a slot that was never used, since every slot starts at 0.
            return this.SkillCurCDList[skillIndex] <= 0;
        }
    }
}
