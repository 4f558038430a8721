/*
 * Serves controller input from Unity's legacy Input class. AxisName maps AxisType to the Input
 * Manager axis names "Horizontal" and "Vertical". GeneralInput answers only for controller index 0
 * and returns neutral values (0, false) for any other index. Its virtual methods let a subclass
 * report more controllers, run per-frame polling in Update, or implement vibration, which is a
 * no-op here.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class AxisName
    {
        public const string HORIZONTAL = "Horizontal";
        public const string VERTICAL = "Vertical";

        public static string GetAxisName(AxisType pAxis)
        {
            switch (pAxis)
            {
                case AxisType.HORIZONTAL:
                    return HORIZONTAL;

                case AxisType.VERTICAL:
                    return VERTICAL;

                default:
                    return string.Empty;
            }
        }
    }

    public class GeneralInput
    {
        public virtual void DoInitialization()
        {

        }

        public virtual void Update(float pDeltaTime)
        {
        }

        /// <summary>
        /// The base class reports one controller, matching the index-0 checks in the methods below.
        /// </summary>
        public virtual int GetControllerCount()
        {
            return 1;
        }

        public virtual float GetAxis(AxisType pAxis, int pIndex)
        {
            // Any index other than 0 reads as a centred axis.
            if (pIndex == 0)
            {
                return Input.GetAxis(AxisName.GetAxisName(pAxis));
            }
            return 0.0f;
        }

        public virtual bool GetKey(KeyCode pJoystickButtonCode, int pIndex)
        {
            if (pIndex == 0)
            {
                return Input.GetKey(pJoystickButtonCode);
            }
            return false;
        }

        public virtual bool GetKeyUp(KeyCode pJoystickButtonCode, int pIndex)
        {
            if (pIndex == 0)
            {
                return Input.GetKeyUp(pJoystickButtonCode);
            }
            return false;
        }

        public virtual bool GetKeyDown(KeyCode pJoystickButtonCode, int pIndex)
        {
            if (pIndex == 0)
            {
                return Input.GetKeyDown(pJoystickButtonCode);
            }
            return false;
        }

        /// <summary>
        /// Intentionally empty; subclasses that drive real hardware override it.
        /// </summary>
        public virtual void Vibrate(float pTime, int pIndex)
        {

        }
    }
}
