// Stand-in for DOTween's static entry point (DOTween.To/Sequence/Kill) and its hidden "[DOTween]" manager, which advances every live tween each frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutQuad, OutExpo }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent manager;

        /// <summary>
        /// This stub has only int and float overloads of To, whereas DOTween also tweens vectors,
        /// colors and other value types.
        /// </summary>
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Create<int, NoOptions>(null, getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * t));
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Create<float, FloatOptions>(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        // Kills the top-level tweens whose id or target is targetOrId.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && !t.nested && (object.Equals(targetOrId, t.id) || object.Equals(targetOrId, t.target)))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static TweenerCore<T, T, TOptions> Create<T, TOptions>(object pTarget, DOGetter<T> pGetter, DOSetter<T> pSetter, T pEndValue, float pDuration, System.Func<T, T, float, T> pLerp) where TOptions : struct
        {
            return Play(new TweenerCore<T, T, TOptions>(pTarget, pGetter, pSetter, pEndValue, pDuration, pLerp));
        }

        // New tweens play from the next manager update on (autoplay). A destroyed manager (the engine was reset) took its tweens with it.
        static T Play<T>(T pTween) where T : Tween
        {
            if (manager == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                manager = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(pTween);
            return pTween;
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && !t.nested && !t.isComplete)
                {
                    t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.active || t.nested);
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update();
        }
    }
}
