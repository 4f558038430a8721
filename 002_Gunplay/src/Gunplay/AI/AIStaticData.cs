/*
 * Reads the follow distance, hill occupy range and chase range from config data into static fields
 * shared by this class and its subclasses. Each construction re-reads them and overwrites them for
 * every reader, and they hold 0 until the first instance is built.
 */
using Gunplay.Data;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIStaticData
    {
        /// <summary>
        /// 密集區域_跟隨距離
        /// </summary>
        protected static float Dense_Region_Of_Follow;
        /// <summary>
        /// 山頭範圍_佔領(半?)
        /// </summary>
        protected static float King_Of_The_Hill_Occupy_Range;
        protected static float King_Of_The_Hill_Occupy_Range_Double;
        /// <summary>
        /// Bot 索敵範圍
        /// </summary>
        protected static float Chase_Range;

        public AIStaticData()
        {
            Dense_Region_Of_Follow = CynoFen.StaticBase<string, Gunplay.Data.ConfigData, Gunplay.Data.ConfigDataManager>.Instance.Find("Dense_Region_Of_Follow").GetValueToFloat();
            King_Of_The_Hill_Occupy_Range = CynoFen.StaticBase<string, Gunplay.Data.ConfigData, Gunplay.Data.ConfigDataManager>.Instance.Find("King_Of_The_Hill_Occupy_Range").GetValueToFloat();
            // Square of the occupy range, e.g. 4 becomes 16.
            King_Of_The_Hill_Occupy_Range_Double = King_Of_The_Hill_Occupy_Range * King_Of_The_Hill_Occupy_Range;
            Chase_Range = CynoFen.StaticBase<string, Gunplay.Data.ConfigData, Gunplay.Data.ConfigDataManager>.Instance.Find("Chase_Range").GetValueToFloat();
        }
    }
}
