/*
 * Supplies ImageIcon with the character image folder and, for an ally ID, the portrait name from
 * that ally's static data.
 */
using UnityEngine;
using Gunplay.Data;
using CynoFen;

namespace Gunplay.UI
{
    /// <summary>
    /// 角色头像ImageIcon。
    /// </summary>
    public class CharacterIcon : ImageIcon
    {
        protected override string GetPathName()
        {
            return "Image/Character/";
        }

        protected override string GetImageName(int pIndex)
        {
            // The index is used as the ally ID lookup key, not as a position.
            AllyData data = StaticBase<int, AllyData, AllyDataManager>.Instance.Find(pIndex);
            string iconString = data.Portrait;
            return iconString;
        }
    }
}
