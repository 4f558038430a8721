/*
 * One node of an AI mode's flow as stored in AIModeData.Data: its id, the event it runs and the
 * nodes to go to when the event gives true or false (-1 for none).
 */
using System;

namespace Gunplay.AI
{
    [Serializable]
    public class AIJonsData
    {
        public int id;
        public int eventID;
        public int trueNodeID;
        public int falseNodeID;
    }
}
