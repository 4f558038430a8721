/*
 * A node of a running AI flow. isRun marks a node already run in the current update, so the walk
 * through the flow stops when it comes back to it.
 */
namespace Gunplay.AI
{
    public class AIFlowNodeData
    {
        public int id { get; private set; }
        public int eventID { get; private set; }
        public int trueNodeID { get; set; }
        public int falseNodeID { get; set; }
        public bool isRun { get; set; }

        public AIFlowNodeData(int pID, int pEventID, int pTrueNodeID, int pFalseNodeID)
        {
            id = pID;
            eventID = pEventID;
            trueNodeID = pTrueNodeID;
            falseNodeID = pFalseNodeID;
        }

        public void ResetState()
        {
            isRun = false;
        }
    }
}
