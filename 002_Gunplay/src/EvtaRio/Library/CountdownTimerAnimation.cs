/*
 * Shows a ticking countdown in the attached Text. SetTime stores the total, draws it, and
 * registers a CountDownTimer with TimerManager that calls OnUpdate once a second and OnTimeUp at
 * the end. Each tick reports elapsed and remaining seconds through the static UpdateTime,
 * subtracts one second and redraws. Refresh also reports the remaining seconds to OnTimeChange
 * and, within the last 30 seconds, alternates the text colour and plays a short bounce.
 * SetUnlimitTime drops the timer and shows a placeholder.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace EvtaRio.Library
{
    [RequireComponent(typeof(Text))]
    public class CountdownTimerAnimation : MonoBehaviour
    {
        private Text Description = null;
        private TimeSpan CountdownTimeSpan;
        private string CustomFormattedText;
        private Timer countDownTimer;
        public TimeSpan TotalTimeSpan;
        public static Action<string,int> UpdateTime;
        public Action<object> TimeUpAction;
        public Action<double> OnTimeChange;
        private bool IsUnlimitTime = false;

        #region public method
        public void SetTime(TimeSpan pTimeSpan, string pCustomFormattedText)
        {
            CountdownTimeSpan = pTimeSpan;
            TotalTimeSpan = pTimeSpan;
            CustomFormattedText = pCustomFormattedText;
            IsUnlimitTime = false;
            Refresh();

            float totalSeconds = Convert.ToSingle(CountdownTimeSpan.TotalSeconds);
            // The repeat interval is 1 second; ReplaceTimer unregisters any previous timer, so
            // repeated SetTime calls never leave two running.
            Timer timer = new CountDownTimer(totalSeconds, OnTimeUp, 1, OnUpdate);
            TimerManager.Instance.ReplaceTimer(ref countDownTimer, timer);
        }

        public void SetUnlimitTime()
        {
            IsUnlimitTime = true;
            DestroyTimer();
            FindTextCompomentIfNeeded();
            Description.text = "--:--";
        }

        #endregion

        private void OnUpdate(float pElapsedSeconds)
        {
            if (IsUnlimitTime)
            {
                return;   
            }
            if (UpdateTime != null)
            {
                // Values are read before the decrement: for SetTime of 10 s, the first tick
                // reports ElapsedTime 0 and TimeLeft 10, and then the text shows 9.
                UpdateTime("ElapsedTime", GetElapsedTime());
            }
            if (UpdateTime != null)
            {
                UpdateTime("TimeLeft", GetTimeLeft());
            }
            CountdownTimeSpan -= TimeSpan.FromSeconds(1);
            Refresh();
        }

        private void OnTimeUp()
        {
            if (TimeUpAction != null)
            {
                // The base Timer skips the repeat callback on the frame it times out, so the last
                // second is subtracted here, and this happens only when TimeUpAction is set.
                CountdownTimeSpan -= TimeSpan.FromSeconds(1);
                Refresh();
                TimeUpAction(null);
            }
            DestroyTimer();
        }

        private void Refresh()
        {
            FindTextCompomentIfNeeded();

            if(OnTimeChange != null)
            {
                OnTimeChange(CountdownTimeSpan.TotalSeconds);
            }
            TimeRemind();
            Description.text = CountdownTimeSpan.ToCustomString(CustomFormattedText);
        }

        private void TimeRemind()
        {
            if(CountdownTimeSpan.TotalSeconds <= 30)
            {
                // For whole-second spans the parity flips on every tick, so the colour alternates
                // each second: even seconds take the first colour, odd ones the second.
                if (CountdownTimeSpan.TotalSeconds % 2 == 0)
                {
                    Description.color = new Color(255, 0, 0, 255);
                    RemindAnim();
                }
                else
                {
                    Description.color = new Color(255, 255, 255, 255);
                    RemindAnim();
                }
            }
        }

        private void RemindAnim()
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(Description.rectTransform.DOLocalMoveY(-15.375f, 0.2f));
            // Two 0.2 s tweens on local Y, the second ending 4 units below the first target.
            sequence.Append(Description.rectTransform.DOLocalMoveY(-19.375f, 0.2f));
        }

        private void FindTextCompomentIfNeeded()
        {
            if (Description == null)
            {
                Description = GetComponent<Text>();
                Description.gameObject.SetActive(true);
            }
        }

        private void OnDestroy()
        {
            // Skips cleanup when no TimerManager instance currently exists, so
            // TimerManager.Instance is not reached during teardown.
            if(TimerManager.GetCurrentInstance() != null)
            {
                DestroyTimer();
            }
        }

        private void DestroyTimer()
        {
            if(countDownTimer != null)
            {
                TimerManager.Instance.RemoveHeartbeat(countDownTimer);
                countDownTimer = null;
            }
        }

        private int GetElapsedTime()
        {
            return TotalTimeSpan.Subtract(CountdownTimeSpan).TotalSeconds.ToInt();
        }
        private int GetTimeLeft()
        {
            return CountdownTimeSpan.TotalSeconds.ToInt();
        }
    }
}
