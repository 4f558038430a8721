/*
 * Creates the dynamic setting data by touching SettingDataDynamic.Instance, with IsLoadDone
 * marking when that has finished.
 */
using Gunplay.Data;
using EvtaRio.Library;
using UnityEngine;

namespace Gunplay.Data
{
    public class DynamicDataLoader : MonoBehaviour
    {
        public static bool IsLoadDone = false;

        public static void Init()
        {
            // IsLoadDone drops to false for the duration of the load. It is set back to true only
            // after the Instance access returns, so an exception there leaves it false.
            IsLoadDone = false;

            SettingDataDynamic sm = SettingDataDynamic.Instance;

            // 더 추가하고자 하시면 여기에 XxxDynamic.Instance;

            IsLoadDone = true;
        }
    }
}
