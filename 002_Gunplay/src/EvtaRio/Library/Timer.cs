/*
 * Frame-driven timers with optional repeat ticks. Timer holds the callbacks, the pause flag and
 * the repeat accumulator. On each call its Update lets the subclass move elapsedTimer, clamps that
 * value to 0..TimeUpSeconds, and then fires either the time-up callback or at most one repeat
 * callback. CountUpTimer counts from 0 up to TimeUpSeconds and CountDownTimer from TimeUpSeconds
 * down to 0; TimerManager drives them and drops each one once IsNeedlessUpdate is true.
 */
using UnityEngine;
using System;

namespace EvtaRio.Library
{
    public abstract class Timer
    {
        private bool isPaused = false;
        private float repeatTimer = 0.0f;
        private Action timeUpCallback = null;
        private Action<float> repeatCallback = null;
        public float TimeUpSeconds
        {
            get; private set;
        }
        public float RepeatSeconds
        {
            get; private set;
        }
        public float elapsedTimer
        {
            get; protected set;
        }

        protected abstract void InitializeElapsedTimer();   
        protected abstract void CountElapsedTimer(float pElapsedSeconds);
        protected abstract bool IsTimeUp();

        /// <summary>
        /// A repeat interval of -1 turns the repeat branch off.
        /// </summary>
        protected Timer(float pTimeUpSeconds, Action pTimeUpCallback) : this(pTimeUpSeconds, pTimeUpCallback, -1, null)
        {
        }

        protected Timer(float pTimeUpSeconds, Action pTimeUpCallback, float pRepeatSeconds, Action<float> pRepeatCallback)
        {
            // TimeUpSeconds is set before InitializeElapsedTimer runs, because CountDownTimer
            // starts from it.
            this.TimeUpSeconds = pTimeUpSeconds;
            this.timeUpCallback = pTimeUpCallback;
            this.RepeatSeconds = pRepeatSeconds;
            this.repeatCallback = pRepeatCallback;
            InitializeElapsedTimer();
        }
        public void Pause()
        {
            this.isPaused = true;
        }
        public void Resume()
        {
            this.isPaused = false;
        }
        public void Update(float pElapsedSeconds)
        {
            if (isPaused)
            {
                return;
            }
            CountElapsedTimer(pElapsedSeconds);
            // Clamping means a count-down never reports below 0 and a count-up never reports above
            // TimeUpSeconds.
            elapsedTimer = Mathf.Clamp(elapsedTimer, 0, TimeUpSeconds);

            if (IsTimeUp())
            {
                // This fires on every Update while time is up; TimerManager removes the timer
                // right after the first such call.
                if (this.timeUpCallback != null)
                {
                    this.timeUpCallback();
                }
            }
            else
            {
                if (this.RepeatSeconds >= 0)
                {
                    repeatTimer += pElapsedSeconds;
                    // Example: with RepeatSeconds 1 and a 2.5 s frame, 2.5 becomes 1.5, which is
                    // still at least 1, so it is reset to 0 and the callback fires once.
                    if (repeatTimer >= RepeatSeconds)
                    {
                        repeatTimer -= RepeatSeconds;
                        if (repeatTimer >= RepeatSeconds)
                        {
                            // Drop too much accumulative delayed time
                            repeatTimer = 0;
                        }
                        if (this.repeatCallback != null)
                        {
                            // The callback gets elapsedTimer after clamping, so a count-down
                            // passes the remaining time.
                            this.repeatCallback(elapsedTimer);
                        }
                    }
                }
            }
        }
        public virtual bool IsNeedlessUpdate()
        {
            return IsTimeUp();
        }
        public void Dispose()
        {
            repeatCallback = null;
            // Only the callbacks are cleared; the timer stays in any TimerManager list it was
            // added to.
            timeUpCallback = null;
        }
    }

    public class CountUpTimer : Timer
    {
        public CountUpTimer(float pTimeUpSeconds, Action pTimeUpCallback) : base(pTimeUpSeconds, pTimeUpCallback)
        {
        }

        public CountUpTimer(float pTimeUpSeconds, Action pTimeUpCallback, float pRepeatSeconds, Action<float> pRepeatCallback) : base(pTimeUpSeconds, pTimeUpCallback, pRepeatSeconds, pRepeatCallback)
        {
        }

        protected override void InitializeElapsedTimer()
        {
            elapsedTimer = 0;
        }

        protected override void CountElapsedTimer(float pElapsedSeconds)
        {
            elapsedTimer += pElapsedSeconds;
        }

        protected override bool IsTimeUp()
        {
            // With TimeUpSeconds 0 the timer is up on its first Update.
            return elapsedTimer >= TimeUpSeconds;
        }
    }

    public class CountDownTimer : Timer
    {
        public CountDownTimer(float pTimeUpSeconds, Action pTimeUpCallback) : base(pTimeUpSeconds, pTimeUpCallback)
        {
        }

        public CountDownTimer(float pTimeUpSeconds, Action pTimeUpCallback, float pRepeatSeconds, Action<float> pRepeatCallback) : base(pTimeUpSeconds, pTimeUpCallback, pRepeatSeconds, pRepeatCallback)
        {
        }

        protected override void InitializeElapsedTimer()
        {
            elapsedTimer = TimeUpSeconds;
        }

        protected override void CountElapsedTimer(float pElapsedSeconds)
        {
            elapsedTimer -= pElapsedSeconds;
        }

        protected override bool IsTimeUp()
        {
            return elapsedTimer <= 0;
        }
    }
}
