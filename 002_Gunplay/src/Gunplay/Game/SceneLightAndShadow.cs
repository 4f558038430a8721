/*
 * Real-time shadows of the stage's art scene. StoreLightAndShadow remembers how each renderer of
 * the loaded scene casts shadows; EnableRealTimeShadow turns them all off, or back to what was
 * stored.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Gunplay.Game
{
    public static class SceneLightAndShadow
    {
        private static Renderer[] Renderers = new Renderer[0];
        private static ShadowCastingMode[] StoredModes = new ShadowCastingMode[0];
        private static bool IsRealTimeShadow = true;

        public static void StoreLightAndShadow()
        {
            Renderers = Object.FindObjectsOfType<Renderer>();
            StoredModes = new ShadowCastingMode[Renderers.Length];
            for (int i = 0; i < Renderers.Length; i++)
            {
                StoredModes[i] = Renderers[i].shadowCastingMode;
            }
            IsRealTimeShadow = true;
        }

        public static bool HasRealTimeShadow()
        {
            return IsRealTimeShadow;
        }

        public static void EnableRealTimeShadow(bool pEnable)
        {
            IsRealTimeShadow = pEnable;
            for (int i = 0; i < Renderers.Length; i++)
            {
                if (Renderers[i] != null)
                {
                    Renderers[i].shadowCastingMode = pEnable ? StoredModes[i] : ShadowCastingMode.Off;
                }
            }
        }
    }
}
