// Stand-in for DOTween's shortcut tweens: ShortcutExtensions (Transform, Material) and the UI module DOTweenModuleUI (RectTransform, Graphic).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static TweenerCore<Vector3, Vector3, VectorOptions> To(Object pTarget, DOGetter<Vector3> pGetter, DOSetter<Vector3> pSetter, Vector3 pEndValue, float pDuration)
        {
            return DOTween.Create<Vector3, VectorOptions>(pTarget, pGetter, pSetter, pEndValue, pDuration, (a, b, t) => a + (b - a) * t);
        }

        internal static TweenerCore<Color, Color, ColorOptions> To(Object pTarget, DOGetter<Color> pGetter, DOSetter<Color> pSetter, Color pEndValue, float pDuration)
        {
            return DOTween.Create<Color, ColorOptions>(pTarget, pGetter, pSetter, pEndValue, pDuration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        }

        /// <summary>
        /// DOTween's DOMove also takes an optional snapping argument that rounds values to whole
        /// units; this stub has none, so the position is never snapped.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, x => target.position = x, endValue, duration);
        }

        // Only y moves; x and z keep their current values.
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition, x => target.localPosition = new Vector3(target.localPosition.x, x.y, target.localPosition.z), new Vector3(0, endValue, 0), duration);
        }

        /// <summary>
        /// Only the Vector3 form is here, while DOTween also offers a float overload that scales
        /// all three axes to the same value.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        // Each Euler angle turns the short way round to its end value, as RotateMode.Fast does.
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // DOTween's DOLocalRotate takes an optional RotateMode as a fourth argument; this stub
            // accepts none.
            return DOTween.Create<Vector3, VectorOptions>(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration,
                (a, b, t) => a + new Vector3(DeltaAngle(a.x, b.x), DeltaAngle(a.y, b.y), DeltaAngle(a.z, b.z)) * t);
        }

        static float DeltaAngle(float pFrom, float pTo)
        {
            float d = (pTo - pFrom) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            return To(target, () => target.color, x => target.color = x, endValue, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        static TweenerCore<Vector2, Vector2, VectorOptions> To(RectTransform pTarget, DOSetter<Vector2> pSetter, Vector2 pEndValue, float pDuration)
        {
            return DOTween.Create<Vector2, VectorOptions>(pTarget, () => pTarget.anchoredPosition, pSetter, pEndValue, pDuration, (a, b, t) => a + (b - a) * t);
        }

        /// <summary>
        /// Like DOMove here, this has no snapping argument, unlike DOTween's DOAnchorPos family.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, x => target.anchoredPosition = x, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, x => target.anchoredPosition = new Vector2(x.x, target.anchoredPosition.y), new Vector2(endValue, 0), duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, x => target.anchoredPosition = new Vector2(target.anchoredPosition.x, x.y), new Vector2(0, endValue), duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.color, x => target.color = x, endValue, duration);
        }

        // Only the alpha changes.
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.color, x =>
            {
                Color c = target.color;
                c.a = x.a;
                target.color = c;
            }, new Color(0, 0, 0, endValue), duration);
        }
    }
}
