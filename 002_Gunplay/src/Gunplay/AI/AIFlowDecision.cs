/*
 * Condition nodes of the AI flow: each checks something, goes to its true or false node and, when
 * it looks for something (an enemy, a banner), locks what it found as the AI's target.
 *   21001 an enemy is within sight (AIData.VisualRange): it becomes the attack target
 *   21002 the attack target is within attack range (AIData.AttackRange)
 *   21003 an enemy is attacking me: it becomes the attack target
 *   21004 an enemy is attacking my player: it becomes the attack target
 *   21005 an enemy is within chase range (config Chase_Range): it becomes the attack target
 *   21006 the escort target is within sight: it becomes the attack target
 *   22001 my player is farther than the follow range (AIData.FollowRange)
 *   23001 a banner can be occupied: the nearest becomes the banner target
 *   23002 I am within the banner target's range
 *   25001 I am alive
 *   25002 I have arrived where I am heading
 *   25003 where I am heading has moved since it was remembered
 *   2000000 + skill id: that skill's cool-down is over
 */
using Gunplay.Data;
using Gunplay.Game;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIFlowDecision : AIFlowBase
    {
        private const int ENEMY_IN_SIGHT = 21001;
        private const int TARGET_IN_ATTACK_RANGE = 21002;
        private const int ATTACKED = 21003;
        private const int PLAYER_ATTACKED = 21004;
        private const int ENEMY_IN_CHASE_RANGE = 21005;
        private const int ESCORT_TARGET_IN_SIGHT = 21006;
        private const int PLAYER_OUT_OF_FOLLOW_RANGE = 22001;
        private const int BANNER_CAN_BE_OCCUPIED = 23001;
        private const int IN_BANNER_RANGE = 23002;
        private const int ALIVE = 25001;
        private const int ARRIVED = 25002;
        private const int TARGET_POSITION_CHANGED = 25003;
        private const int SKILL_READY = 2000000;

        public AIFlowDecision(AIController controller) : base(controller) { }

        public override void UpdateFlow(int eventID)
        {
            if (eventID > SKILL_READY)
            {
                int skillIndex = GetSkillIndex(controller.Character.Unit, eventID - SKILL_READY);
                NextNode(skillIndex >= 0 && controller.Character.CharSimulator.SkillIsReady(skillIndex));
                return;
            }

            AIData aiData = controller.StaticAIData;
            switch (eventID)
            {
                case ENEMY_IN_SIGHT:
                    NextNode(LockAttackTarget(NearestEnemyController, aiData.VisualRange));
                    break;
                case TARGET_IN_ATTACK_RANGE:
                    NextNode(IsInRange(controller.GetAttackTarget(), aiData.AttackRange));
                    break;
                case ATTACKED:
                    NextNode(LockAttackTarget(NearestEnemyWhoAttackingMe, Mathf.Infinity));
                    break;
                case PLAYER_ATTACKED:
                    NextNode(LockAttackTarget(NearestEnemyWhoAttackingPlayer, Mathf.Infinity));
                    break;
                case ENEMY_IN_CHASE_RANGE:
                    NextNode(LockAttackTarget(NearestEnemyController, Chase_Range));
                    break;
                case ESCORT_TARGET_IN_SIGHT:
                    bool escortInSight = IsInRange(EscortTarget, aiData.VisualRange);
                    if (escortInSight)
                    {
                        controller.SetAttackEscortTarget(EscortTarget);
                    }
                    NextNode(escortInSight);
                    break;
                case PLAYER_OUT_OF_FOLLOW_RANGE:
                    CharacterInputController player = SameGroupPlayerController;
                    NextNode(player != controller.Character && !IsInRange(player, aiData.FollowRange));
                    break;
                case BANNER_CAN_BE_OCCUPIED:
                    BannerController banner = NearestCanOccupiedBannerController as BannerController;
                    controller.SetBannerTarget(banner);
                    NextNode(banner != null);
                    break;
                case IN_BANNER_RANGE:
                    NextNode(controller.CheckSelfIsInTheBannerTargetRange());
                    break;
                case ALIVE:
                    NextNode(!controller.Character.IsDead);
                    break;
                case ARRIVED:
                    NextNode(controller.ArriveAtDestination());
                    break;
                case TARGET_POSITION_CHANGED:
                    NextNode(controller.TargetPositionIsChanged());
                    break;
                default:
                    Debug.LogError("AI decision " + eventID + " is not defined.");
                    NextNode(false);
                    break;
            }
        }

        /// <summary>
        /// The enemy becomes the attack target when it is within pRange; otherwise the AI has none.
        /// </summary>
        private bool LockAttackTarget(CharacterInputController pEnemy, float pRange)
        {
            bool isFound = IsInRange(pEnemy, pRange);
            controller.SetAttackTarget(isFound ? pEnemy : null);
            return isFound;
        }

        private bool IsInRange(Component pTarget, float pRange)
        {
            return pTarget != null && controller.Character.transform.position.IsClosest(pTarget.transform.position, pRange);
        }

        /// <summary>
        /// The slot of one of the character's active skills, or -1.
        /// </summary>
        public static int GetSkillIndex(CharacterUnit pUnit, int pSkillID)
        {
            SkillData[] skills = { pUnit.ActiveSkill1, pUnit.ActiveSkill2, pUnit.ActiveSkill3 };
            for (int i = 0; i < skills.Length; i++)
            {
                if (skills[i] != null && skills[i].ID == pSkillID)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
