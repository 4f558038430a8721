/*
 * True only on the Windows, macOS and Linux editors and desktop players; mobile, web and every
 * other runtime platform give false.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class PlatformUtility
    {
        public static bool IsStandalone()
        {
            RuntimePlatform pPlatform = Application.platform;
            return pPlatform == RuntimePlatform.WindowsEditor
                || pPlatform == RuntimePlatform.WindowsPlayer
                || pPlatform == RuntimePlatform.OSXEditor
                || pPlatform == RuntimePlatform.OSXPlayer
                || pPlatform == RuntimePlatform.LinuxEditor
                || pPlatform == RuntimePlatform.LinuxPlayer;
        }
    }
}
