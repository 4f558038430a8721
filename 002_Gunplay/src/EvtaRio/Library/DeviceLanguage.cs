/*
 * Reports the system language Unity detects on the device.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class DeviceLanguage
    {
        public static SystemLanguage GetLanguage()
        {
            return Application.systemLanguage;
        }
    }
}
