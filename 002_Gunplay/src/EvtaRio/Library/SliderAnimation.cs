/*
 * Moves a Slider toward a target value at a fixed Speed in value units per second. The SetValue
 * overloads record the start, the gap and the duration and then enable the component. Update
 * interpolates, snaps to the target when time runs out, calls AnimationPlayEndCallback and
 * disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace EvtaRio.Library
{
    [RequireComponent(typeof(Slider))]
    public class SliderAnimation : MonoBehaviour
    {
        [SerializeField]
        private float Speed;
        private Slider slider;
        private float originalValue;
        private float gapValue;
        private float timer = 0;
        private float animationTime;
        private float targetValue;

        public Action AnimationPlayEndCallback;

        public void SetSpeed(float pSpeed)
        {
            Speed = pSpeed;
        }

        //依當前值與最大值比較設定slider值
        public void SetValue(int pCurrentValue, int pMaxValue)
        {
            // Example: 30 of 120 gives 0.25; a max of 0 gives infinity or NaN, because float
            // division does not throw.
            float value = (float)pCurrentValue / (float)pMaxValue;
            if (gameObject.activeInHierarchy)
            {
                // Update does not run on an inactive object, so in that case the value is applied
                // without animation.
                SetValue(value);
            }
            else
            {
                SetValueDirectly(value);
            }
        }

        //依傳入的值設定slider值
        public void SetValue(float pTargetValue)
        {
            if (slider == null)
            {
                slider = GetComponent<Slider>();
            }
            targetValue = pTargetValue;
            originalValue = slider.value;
            gapValue = targetValue - originalValue;
            // Example: moving from 0.2 to 0.8 at Speed 0.5 takes 1.2 seconds.
            animationTime = Mathf.Abs(gapValue) / Speed;
            
            timer = 0;
            enabled = true;
        }

        //依傳入的值設定slider值(特殊不需要動畫)
        public void SetValueDirectly(float pTargetValue)
        {
            if (slider == null)
            {
                slider = GetComponent<Slider>();
            }
            targetValue = pTargetValue;
            originalValue = pTargetValue;
            gapValue = targetValue - originalValue;
            // The gap is zero, so the next Update sets the target at once and still fires the end
            // callback.
            animationTime = Mathf.Abs(gapValue) / Speed;

            timer = 0;
            enabled = true;
        }

        public float GetAnimationTime(float pTargetValue)
        {
            if (slider == null)
            {
                slider = GetComponent<Slider>();
            }
            float gapValue = pTargetValue - slider.value;
            return Mathf.Abs(gapValue) / Speed;
        }

        void Update()
        {
            if (slider == null)
            {
                return;
            }
            // timer is advanced only after this line, so the frame that reaches animationTime
            // writes targetValue exactly.
            slider.value = animationTime > 0 ? originalValue + gapValue * (timer / animationTime) : targetValue;
            if (timer >= animationTime)
            {
                slider.value = targetValue;
                if (AnimationPlayEndCallback != null)
                {
                    AnimationPlayEndCallback();
                }
                enabled = false;
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }
}
