/*
 * The JSON form of an AI mode's flow (AIModeData.Data): its nodes in order.
 */
using System;
using System.Collections.Generic;

namespace Gunplay.AI
{
    [Serializable]
    public class AIJonsDataFormat
    {
        public List<AIJonsData> listAIDatas = new List<AIJonsData>();
    }
}
