/*
 * Logs the level that RankDataManager reports for total experience of 0, 20, 100 and 20000.
 */
using UnityEngine;

using Gunplay.Data;

public class TestRankDataManager : MonoBehaviour
{
    private void Start()
    {
        // Both setup steps run before any GetLevel call.
        var data = SettingDataDynamic.Instance;
        StaticDataLoader.Init();

        var message = string.Empty;
        message += ToExpAndLevelMessage(0);
        message += ToExpAndLevelMessage(20);
        message += ToExpAndLevelMessage(100);
        message += ToExpAndLevelMessage(20000);
        Debug.Log(message);
    }

    private string ToExpAndLevelMessage(int pTotalExp)
    {
        // For 20 this yields a line like "Exp: 20 -> Level: " followed by the result.
        return string.Format("\nExp: {0} -> Level: {1}", pTotalExp, RankDataManager.Instance.GetLevel(pTotalExp));
    }
}
