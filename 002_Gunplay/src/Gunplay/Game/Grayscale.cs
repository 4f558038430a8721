/*
 * Grayscale image effect on a player's camera (turned on while the player is dead). StartEffect
 * fades the effect in from colour over EffectTime.
 */
using DG.Tweening;
using UnityEngine;

namespace Gunplay.Game
{
    public class Grayscale : MonoBehaviour
    {
        public float EffectTime = 1f;

        private float Ramp;
        private Tweener RampTweener;

        public void StartEffect()
        {
            if (RampTweener != null)
            {
                RampTweener.Kill();
            }
            Ramp = 0f;
            RampTweener = DOTween.To(() => Ramp, x => Ramp = x, 1f, EffectTime).SetUpdate(true);
        }
    }
}
