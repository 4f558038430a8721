/*
 * Maps experience to rank tables read from RankDataManager. GetRank sorts ranks by ID descending
 * and returns the first rank whose Exp threshold the member's Exp meets. GetMaxExp sorts ranks
 * ascending and returns the next threshold above a given Exp. CanUseWeapon checks an ally's listed
 * weapon types. Both rank lookups copy the table into a fresh array on every call and rely on Exp
 * thresholds rising with ID.
 */
using System;
using System.Linq;
using Gunplay.Data;
using UnityEngine;
using CynoFen;

public class AllyService
{
    public AllyService()
    {
    }

    public static int GetRank(ClientTeamMemberData pClientTeamMemberData)
    {
        // 因為資料表中列出的順序是遞增，我們需要遞減來找出目前的所屬階級
        RankData[] RankDatas = RankDataManager.Instance.ToArray();
        // Descending order makes the first match the highest rank reached. For example, with
        // thresholds ID1=0, ID2=100, ID3=300 and Exp 150, ID3 fails, ID2 matches, and 2 is
        // returned.
        Array.Sort(RankDatas, DescendingSortByID);

        RankData rankData;

        // pClientTeamMemberData不為null，則找到相符階級
        if (pClientTeamMemberData != null)
        {
            for (int i = 0; i < RankDatas.Length; ++i)
            {
                rankData = RankDatas[i];
                if (pClientTeamMemberData.TeamMemberData.Exp >= rankData.Exp)
                {
                    return rankData.ID;
                }
            }

            // Reached only when Exp is below every threshold, for example a negative Exp when the
            // lowest threshold is 0.
            Debug.LogError("GetRank()取不到正確的階級，請檢查！");
            return 0;
        }

        // 如果沒有ClientTeamMemberData則傳回階級列表中的最後一筆資料中的ID
        rankData = RankDatas[RankDatas.Length - 1];
        return rankData.ID;
    }

    /// <summary>
    /// Comparison for Array.Sort that puts higher IDs first.
    /// </summary>
    private static int DescendingSortByID(RankData x, RankData y)
    {
        if (x.ID < y.ID)
        {
            return 1;
        }
        else if (x.ID > y.ID)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    private static int AscendingSortByID(RankData x, RankData y)
    {
        if (x.ID < y.ID)
        {
            return -1;
        }
        else if (x.ID > y.ID)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public static int GetMaxExp(int pCurExp)
    {
        RankData[] RankDatas = RankDataManager.Instance.ToArray();
        Array.Sort(RankDatas, AscendingSortByID);

        for (int i = 0; i < RankDatas.Length; ++i)
        {
            RankData rankData = RankDatas[i];
            // The test is strictly less-than, so Exp equal to a threshold moves on to the next
            // one. With thresholds 0, 100, 300 and Exp 100, the result is 300.
            if (pCurExp < rankData.Exp)
            {
                return rankData.Exp;
            }
        }

        // 如果以上的迴圈跑不出來，那就傳回列表的最後一筆
        var rankDataObj = RankDatas[RankDatas.Length - 1];
        return rankDataObj.Exp;
    }

    public static bool CanUseWeapon(int pAllyID, int pWeaponType)
    {
        var allyData = AllyDataManager.Instance.Find(pAllyID);

        // Linear scan of the ally's WeaponTypes; false when no entry equals pWeaponType.
        for (int i = 0; i < allyData.WeaponTypes.Length; ++i)
        {
            if (pWeaponType == allyData.WeaponTypes[i])
            {
                return true;
            }
        }

        return false;
    }
}
