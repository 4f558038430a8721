// Stand-in for DOTween's DG.Tweening.Core: the getter/setter delegates and TweenerCore, a tweener that eases one value from its start (read when it starts) to its end.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> lerp;
        T1 startValue;

        internal TweenerCore(object pTarget, DOGetter<T1> pGetter, DOSetter<T1> pSetter, T2 pEndValue, float pDuration, Func<T1, T2, float, T1> pLerp)
        {
            target = pTarget;
            getter = pGetter;
            setter = pSetter;
            endValue = pEndValue;
            duration = pDuration;
            lerp = pLerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Render(float pPosition, bool pCallbacks)
        {
            float t = duration > 0 ? pPosition / duration : 1;
            // Only Linear, InOutQuad and OutExpo get their own curves here, and every other ease
            // takes the OutQuad curve t * (2 - t), whereas DOTween implements its full set of
            // eases.
            t = ease switch
            {
                Ease.Linear => t,
                Ease.InOutQuad => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t),
                Ease.OutExpo => t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t),
                _ => t * (2 - t)
            };
            setter(lerp(startValue, endValue, t));
        }
    }
}
