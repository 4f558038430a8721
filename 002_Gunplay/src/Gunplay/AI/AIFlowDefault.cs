/*
 * The flow's own nodes (event ids below 10000): the start node and the ends of a merged sub-mode.
 * A sub-mode's true ends (2 and 4) and false end (3) are re-pointed by AIState to where the
 * sub-mode's node leads, so they only pass the result on.
 */
using UnityEngine;

namespace Gunplay.AI
{
    public class AIFlowDefault : AIFlowBase
    {
        private const int START = 1;
        private const int END_TRUE = 2;
        private const int END_FALSE = 3;
        private const int END_TRUE_AFTER_LOOP = 4;

        public AIFlowDefault(AIController controller) : base(controller) { }

        public override void UpdateFlow(int eventID)
        {
            switch (eventID)
            {
                case START:
                case END_TRUE:
                case END_TRUE_AFTER_LOOP:
                    NextNode(true);
                    break;
                case END_FALSE:
                    NextNode(false);
                    break;
                default:
                    Debug.LogError("AI event " + eventID + " is not a flow node.");
                    NextNode(false);
                    break;
            }
        }
    }
}
