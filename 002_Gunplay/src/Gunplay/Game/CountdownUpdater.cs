/*
 * Counts a time down by the delta each Update receives (SchedulerService.EnableUpdate ticks it).
 * Every interval it reports the time left through RepeatCallback; when the time runs out it calls
 * TimeUpCallback once and then stays at zero until Reset.
 */
using System;
using TrueSync;

namespace Gunplay.Game
{
    public class CountdownUpdater : IUpdatable
    {
        public Action<FP> RepeatCallback;
        public Action TimeUpCallback;

        private FP TotalTime;
        private FP Interval;
        private FP RemainingTime;
        private FP IntervalTime;

        public CountdownUpdater(FP pTotalTime, FP pInterval)
        {
            TotalTime = pTotalTime;
            Interval = pInterval;
            Reset();
        }

        public void Reset()
        {
            RemainingTime = TotalTime;
            IntervalTime = Interval;
        }

        public void Update(FP pDeltaTime)
        {
            if (RemainingTime <= 0)
            {
                return;
            }

            RemainingTime -= pDeltaTime;
            if (RemainingTime <= 0)
            {
                RemainingTime = 0;
                if (TimeUpCallback != null)
                {
                    TimeUpCallback();
                }
                return;
            }

            IntervalTime -= pDeltaTime;
            if (IntervalTime <= 0)
            {
                IntervalTime += Interval;
                if (RepeatCallback != null)
                {
                    RepeatCallback(RemainingTime);
                }
            }
        }
    }
}
