/*
 * Action nodes of the AI flow: each sets what the character does until the next AI update (the
 * state flags the controllers read, the movement target, the skill to use) and goes on to its true
 * node.
 *   11001 attack the attack target (or the escort target)
 *   11002 run after the attack target
 *   11003 run to the escort target
 *   12001 follow my player, keeping a spread around it
 *   12002 wander around where I was born
 *   12003 go back to where I was born
 *   12004 remember where I am heading (for 25003)
 *   13001 run to the banner target
 *   13002 occupy the banner target
 *   1000000 + skill id: use that skill
 *   3000000 + skill id: use that skill if its cool-down is over
 */
using Gunplay.Game;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIFlowProcess : AIFlowBase
    {
        private const int ATTACK = 11001;
        private const int CHASE_ATTACK_TARGET = 11002;
        private const int RUN_TO_ESCORT_TARGET = 11003;
        private const int FOLLOW_PLAYER = 12001;
        private const int WANDER = 12002;
        private const int BACK_TO_BORN_POSITION = 12003;
        private const int REMEMBER_TARGET_POSITION = 12004;
        private const int RUN_TO_BANNER = 13001;
        private const int OCCUPY_BANNER = 13002;
        private const int USE_SKILL = 1000000;
        private const int USE_SKILL_IF_READY = 3000000;

        public AIFlowProcess(AIController controller) : base(controller) { }

        public override void UpdateFlow(int eventID)
        {
            if (eventID > USE_SKILL_IF_READY)
            {
                UseSkill(eventID - USE_SKILL_IF_READY, true);
            }
            else if (eventID > USE_SKILL)
            {
                UseSkill(eventID - USE_SKILL, false);
            }
            else
            {
                DoAction(eventID);
            }
            NextNode(true);
        }

        private void DoAction(int eventID)
        {
            switch (eventID)
            {
                case ATTACK:
                    if (controller.GetAttackTarget() != null || controller.GetAttackEscortTarget() != null)
                    {
                        controller.AddtState(AIState.AIStateFlags.Attack);
                    }
                    break;
                case CHASE_ATTACK_TARGET:
                    if (controller.GetAttackTarget() != null)
                    {
                        RunTo(controller.GetAttackTarget().gameObject);
                    }
                    break;
                case RUN_TO_ESCORT_TARGET:
                    if (EscortTarget != null)
                    {
                        RunTo(EscortTarget.gameObject);
                    }
                    break;
                case FOLLOW_PLAYER:
                    GameObject player = SameGroupPlayerController.gameObject;
                    if (controller.GetMovementTarget() != player)
                    {
                        controller.SetMovementTarget(player);
                        controller.RandomAndRecalculateTargetPosition();
                    }
                    controller.AddtState(AIState.AIStateFlags.Run);
                    break;
                case WANDER:
                    controller.SetMovementTarget(controller.BornPosition);
                    controller.RandomAndRecalculateTargetPosition();
                    controller.AddtState(AIState.AIStateFlags.Run);
                    break;
                case BACK_TO_BORN_POSITION:
                    controller.SetMovementTarget(controller.BornPosition);
                    controller.AddtState(AIState.AIStateFlags.Run);
                    break;
                case REMEMBER_TARGET_POSITION:
                    controller.RememberMovementTargetPosition();
                    break;
                case RUN_TO_BANNER:
                    if (controller.GetBannerTarget() != null)
                    {
                        RunTo(controller.GetBannerTarget().gameObject);
                    }
                    break;
                case OCCUPY_BANNER:
                    if (controller.GetBannerTarget() != null)
                    {
                        controller.BannerIndex = controller.GetBannerTarget().Index;
                        controller.AddtState(AIState.AIStateFlags.Banner);
                    }
                    break;
                default:
                    Debug.LogError("AI process " + eventID + " is not defined.");
                    break;
            }
        }

        private void RunTo(GameObject pTarget)
        {
            if (controller.GetMovementTarget() != pTarget)
            {
                controller.SetMovementTarget(pTarget);
            }
            controller.AddtState(AIState.AIStateFlags.Run);
        }

        private void UseSkill(int pSkillID, bool pOnlyIfReady)
        {
            CharacterInputController character = controller.Character;
            int skillIndex = AIFlowDecision.GetSkillIndex(character.Unit, pSkillID);
            if (skillIndex < 0 || (pOnlyIfReady && !character.CharSimulator.SkillIsReady(skillIndex)))
            {
                return;
            }
            character.IsUsingSkillList[skillIndex] = true;
        }
    }
}
