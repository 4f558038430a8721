// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: the chained settings, callbacks, Sequence building and Kill.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        // true: the tween runs on unscaled time, unaffected by Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.duration, t);
            return s;
        }

        // Starts t together with the last tween, callback or interval added.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.lastStart, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastStart = s.duration;
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Insert(s.duration, new SequenceCallback(callback));
            return s;
        }
    }

    public static class TweenExtensions
    {
        // complete: jumps to the end first (OnUpdate and OnComplete fire; a Sequence's own callbacks don't).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            if (complete && !t.isComplete) t.Goto(t.duration, false);
            t.active = false;
        }
    }
}
