/*
 * Fades one Animator layer's weight over a set time, driven by a timer registered with
 * TimerManager. DoInitialization picks a count-down or count-up timer, and OnUpdate writes the
 * elapsed fraction as the layer weight on each tick. OnTimeUp stops the timer, writes the final
 * weight and invokes the caller's callback.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class LayerWeightUpdater
    {     
        private Animator Animator;
        private int Layer;
        private float Time;
        private bool IsCountDown;

        private System.Action TimeUpCallback;

        private Timer timer;
        private float percentage;

        public void DoInitialization(Animator pAnimator, int pLayer, float pTime, bool pIsCountDown, System.Action pTimeUpCallback)
        {
            Animator = pAnimator;
            Layer = pLayer;
            Time = pTime;
            IsCountDown = pIsCountDown;
            TimeUpCallback = pTimeUpCallback;
            Timer tNextTimer = null;
            if (IsCountDown)
            {
                tNextTimer = new CountDownTimer(pTime, OnTimeUp, UnityEngine.Time.deltaTime, OnUpdate);
            }
            else
            {
                tNextTimer = new CountUpTimer(pTime, OnTimeUp, UnityEngine.Time.deltaTime, OnUpdate);
            }
            MonoBehaviorSingleton<TimerManager>.Instance.ReplaceTimer(ref timer, tNextTimer);
        }

        private void OnUpdate(float pElapsedSeconds)
        {
            // The weight is elapsed seconds over the total time, e.g. 0.5 s into a 2 s fade gives
            // 0.25.
            percentage = pElapsedSeconds / Time;
            Animator.SetLayerWeight(Layer, percentage);
        }

        private void OnTimeUp()
        {
            // Stopping first clears the timer field, so a later DoFinalization call does nothing.
            // The weight is then pinned to 0 for count-down or 1 for count-up.
            DoFinalization();

            if (IsCountDown)
            {
                Animator.SetLayerWeight(Layer, 0);
            }
            else
            {
                Animator.SetLayerWeight(Layer, 1);
            }
            
            if (TimeUpCallback != null)
            {
                TimeUpCallback();
            }
        }

        public void DoFinalization()
        {
            if (timer != null)
            {
                MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(timer);
                timer = null;
            }
        }
    }
}
