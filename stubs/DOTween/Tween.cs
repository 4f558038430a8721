// Stand-in for DOTween's Tween, Tweener and Sequence: timed animations that the manager advances, with delay, ease and callbacks.
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        internal object target;
        internal float duration, delay, position, sequenceStart;
        internal bool isIndependentUpdate, autoKill = true, active = true, nested, started, isComplete;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;

        internal virtual void Startup() { }

        internal abstract void Render(float pPosition, bool pCallbacks);

        internal void Advance(float pDeltaTime)
        {
            if (delay > 0)
            {
                delay -= pDeltaTime;
                if (delay > 0) return;
                pDeltaTime = -delay;
                delay = 0;
            }
            Goto(position + pDeltaTime, true);
        }

        // Moves to pPosition (clamped to the duration), then fires OnUpdate and, at the end, OnComplete.
        internal void Goto(float pPosition, bool pCallbacks)
        {
            // As DOTween's safe mode: a tween whose target was destroyed dies quietly.
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            position = pPosition < duration ? pPosition : duration;
            Render(position, pCallbacks);
            onUpdate?.Invoke();
            if (position < duration) return;
            isComplete = true;
            onComplete?.Invoke();
            if (autoKill) active = false;
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        internal float lastStart;

        internal void Insert(float pStart, Tween pTween)
        {
            pTween.nested = true;
            pTween.sequenceStart = lastStart = pStart;
            int i = children.Count;
            while (i > 0 && children[i - 1].sequenceStart > pStart) i--;
            children.Insert(i, pTween);
            if (pStart + pTween.duration > duration) duration = pStart + pTween.duration;
        }

        internal override void Render(float pPosition, bool pCallbacks)
        {
            foreach (Tween child in children)
            {
                if (child.active && !child.isComplete && child.sequenceStart <= pPosition)
                {
                    child.Goto(pPosition - child.sequenceStart, pCallbacks);
                }
            }
        }
    }

    // An AppendCallback entry: fires once when the sequence reaches it, unless the sequence is being completed by Kill(true).
    sealed class SequenceCallback : Tween
    {
        readonly TweenCallback callback;

        internal SequenceCallback(TweenCallback pCallback) { callback = pCallback; }

        internal override void Render(float pPosition, bool pCallbacks)
        {
            if (pCallbacks) callback();
        }
    }
}
