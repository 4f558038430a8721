/*
 * In multiplayer matches, widens a fully 3D audio source's falloff to 200 minimum and 300 maximum
 * distance; other sources are left unchanged.
 */
using Gunplay.Feature;
using UnityEngine;

namespace Gunplay.Game
{
    public class AudioEnlarger
    {
        private const float MIN_DISTANCE = 200f;
        private const float MAX_DISTANCE = 300f;

        public static void EnlargeIfNeeded(AudioSource pAudio)
        {
            if (MatchData.Instance.AreMultiPlayer && pAudio.spatialBlend == 1)
            {
                pAudio.minDistance = MIN_DISTANCE;
                pAudio.maxDistance = MAX_DISTANCE;
            }
        }
    }
}
