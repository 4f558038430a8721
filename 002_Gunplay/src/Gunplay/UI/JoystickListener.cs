/*
 * Turns the input adaptor's axis readings into menu navigation callbacks and binds six joystick
 * buttons plus Escape to their click listeners. Each frame, Update reads the horizontal axis and
 * then the vertical axis. It fires single-shot callbacks when an axis first crosses a threshold,
 * continuous callbacks while an axis is off zero, and, for vertical input, an auto-repeat whose
 * interval shortens the longer the stick is held. Previous-frame values are stored only at the end
 * of each axis block, so every check inside a block compares against last frame's reading.
 */
using EvtaRio.Library;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.UI
{
    public class JoystickListener : MonoBehaviour
    {
        /// <summary>
        /// Threshold for the single-shot callbacks: a reading counts as pushed once its magnitude
        /// reaches 0.3.
        /// </summary>
        private const float AXIS_THRESHOLD = 0.3f;
        /// <summary>
        /// Magnitude needed to start and sustain the vertical auto-repeat. It is higher than the
        /// single-shot threshold, so a stick held between 0.3 and 0.4 steps once but never repeats.
        /// </summary>
        private const float BOUNCE_THRESHOLD = 0.4f;
        /// <summary>
        /// Repeat interval in seconds after the first step. Each repeat shortens it by 0.01 until
        /// it reaches FASTEST_INTERVAL, so the floor is hit after 15 repeats (0.2 - 15 × 0.01 =
        /// 0.05).
        /// </summary>
        private const float SLOWEST_INTERVAL = 0.2f;
        private const float FASTEST_INTERVAL = 0.05f;

        private enum AxisState
        {
            NONE,
            CLICK,
            FAST_FORWARD
        }

        [SerializeField] private EntityButton Button0;
        [SerializeField] private EntityButton Button1;
        [SerializeField] private EntityButton Button2;
        [SerializeField] private EntityButton Button3;
        [SerializeField] private EntityButton Button4;
        [SerializeField] private EntityButton Button5;
        [SerializeField] private EntityButton ButtonEscape;

        [SerializeField] private ClickListener Button0Listener;
        [SerializeField] private ClickListener Button1Listener;
        [SerializeField] private ClickListener Button2Listener;
        [SerializeField] private ClickListener Button3Listener;
        [SerializeField] private ClickListener Button4Listener;
        [SerializeField] private ClickListener Button5Listener;

        [SerializeField] private ClickListener ButtonEscapeListener;

        private System.Action<float> OnHorizontalChangeCallback;
        private System.Action<float> OnVerticalChangeCallback;
        private System.Action<float> OnContinuedVerticalChangeCallback;
        private System.Action<float> OnRapidHorizontalChangeCallback;
        private System.Action<float> OnRapidVerticalChangeCallback;

        private float prevHorizontalValue;
        private float curHorizontalValue;
        private float prevVerticalValue;
        private float curVerticalValue;
        private IEnumerator coroutine;

        private IJoystickController joyCon;

        private AxisState     _verticalState;
        private float         _verticalValue;
        private float         _verticalIntervalTime;
        private float         _verticalIntervalSetting;
        private System.Action<float> _continuedVerticalChangeCallback;

        /// <summary>
        /// Each click listener also gets a keyboard key: End, Delete, Insert, Home, PageUp and
        /// PageDown mirror buttons 0 to 5, and Escape serves as both codes for the escape button.
        /// </summary>
        void Start()
        {
            Button0.SetButtonCode(KeyCode.JoystickButton0);
            Button1.SetButtonCode(KeyCode.JoystickButton1);
            Button2.SetButtonCode(KeyCode.JoystickButton2);
            Button3.SetButtonCode(KeyCode.JoystickButton3);
            Button4.SetButtonCode(KeyCode.JoystickButton4);
            Button5.SetButtonCode(KeyCode.JoystickButton5);
            ButtonEscape.SetButtonCode(KeyCode.Escape);

            Button0.SetClickListener(Button0Listener, KeyCode.End);
            Button1.SetClickListener(Button1Listener, KeyCode.Delete);
            Button2.SetClickListener(Button2Listener, KeyCode.Insert);
            Button3.SetClickListener(Button3Listener, KeyCode.Home);
            Button4.SetClickListener(Button4Listener, KeyCode.PageUp);
            Button5.SetClickListener(Button5Listener, KeyCode.PageDown);
            ButtonEscape.SetClickListener(ButtonEscapeListener, KeyCode.Escape);
        }

        void Update()
        {
            curHorizontalValue = InputAdaptor.Instance.GetAxis(AxisType.HORIZONTAL);
            if (OnHorizontalChangeCallback != null) {
                // Fires once per push. For example, prev 0.1 and cur 0.5 fires with 0.5, while the
                // next frame (prev 0.5) stays silent until the stick returns under 0.3.
                if (Mathf.Abs(prevHorizontalValue) < AXIS_THRESHOLD && 
                    Mathf.Abs(curHorizontalValue) >= AXIS_THRESHOLD) {
                    OnHorizontalChangeCallback(curHorizontalValue);
                }
            }
            if(OnRapidHorizontalChangeCallback != null)
            {
                // Fires every frame the axis is anything but exactly zero, with no threshold.
                if (curHorizontalValue != 0)
                {
                    OnRapidHorizontalChangeCallback(curHorizontalValue);
                }
            }
            // Must come after both horizontal checks so that they compare against the previous
            // frame.
            prevHorizontalValue = curHorizontalValue;
            curVerticalValue = InputAdaptor.Instance.GetAxis(AxisType.VERTICAL);
            if(OnVerticalChangeCallback != null) {
               if (Mathf.Abs(prevVerticalValue) < AXIS_THRESHOLD && 
                    Mathf.Abs(curVerticalValue) >= AXIS_THRESHOLD) {
					OnVerticalChangeCallback(curVerticalValue);
                }
            }
            if (OnContinuedVerticalChangeCallback != null)
            {
                switch(_verticalState)
                {
                    // Idle state: resets the timer and interval every frame, and arms the first
                    // step once the stick passes 0.4, remembering that reading.
                    case AxisState.NONE:
                        _verticalValue = 0;
                        _verticalIntervalTime = 0.0f;
                        _verticalIntervalSetting = SLOWEST_INTERVAL;
                        if (Mathf.Abs(curVerticalValue) >= BOUNCE_THRESHOLD)
                        {
                            _verticalValue = curVerticalValue;
                            _verticalState = AxisState.CLICK;
                        }
                        break;
                    // The first step fires one frame after arming, with the value captured in
                    // NONE, and then repeating begins.
                    case AxisState.CLICK:
                        OnContinuedVerticalChangeCallback(_verticalValue);
                        _verticalState = AxisState.FAST_FORWARD;
                        break;
                    case AxisState.FAST_FORWARD:
                        // Value status changed, back to idle.
                        if (Mathf.Sign(curVerticalValue) != Mathf.Sign(prevVerticalValue))
                        {
                            // Mathf.Sign returns 1 for zero, so moving from negative to centred
                            // also counts as a direction change and ends the repeat.
                            _verticalState = AxisState.NONE;
                        }
                        // Keep moving
                        else if (Mathf.Abs(curVerticalValue) >= BOUNCE_THRESHOLD)
                        {
                            // speed up
                            _verticalIntervalTime += Time.deltaTime;
                            // Repeats fire when accumulated frame time reaches the current
                            // interval, so after the first step they come 0.2 s, then 0.19 s, then
                            // 0.18 s apart.
                            if (_verticalIntervalTime >= _verticalIntervalSetting)
                            {
                                _verticalIntervalTime = 0.0f;
                                _verticalIntervalSetting -= 0.01f;
                                if (_verticalIntervalSetting < FASTEST_INTERVAL)
                                {
                                    _verticalIntervalSetting = FASTEST_INTERVAL;
                                }
                                OnContinuedVerticalChangeCallback(curVerticalValue);
                            }
                        }
                        // Value dorpped to under threshold
                        else
                        {
                            // The stick still points the same way but is under 0.4, so the repeat
                            // stops and a fresh push is needed.
                            _verticalState = AxisState.NONE;
                        }
                        break;
                }
            }
            if (OnRapidVerticalChangeCallback != null)
            {
                if (curVerticalValue != 0)
                {
                    OnRapidVerticalChangeCallback(curVerticalValue);
                }
            }
            // Stored last because the FAST_FORWARD sign check above reads the previous vertical
            // value.
            prevVerticalValue = curVerticalValue;
        }
    }
}
