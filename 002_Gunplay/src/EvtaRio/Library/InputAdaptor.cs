/*
 * One entry point for controller input, served by GeneralInput (the legacy Input axes and keys of
 * controller 0). The input is initialised on Awake and updated every frame.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class InputAdaptor : MonoBehaviorSingleton<InputAdaptor>
    {
        private GeneralInput input = new GeneralInput();

        private void Awake()
        {
            input.DoInitialization();
        }

        private void Update()
        {
            input.Update(Time.deltaTime);
        }

        public float GetAxis(AxisType pAxis, int pIndex = 0)
        {
            return input.GetAxis(pAxis, pIndex);
        }

        public bool GetKey(KeyCode pKeyCode, int pIndex = 0)
        {
            return input.GetKey(pKeyCode, pIndex);
        }

        public bool GetKeyDown(KeyCode pKeyCode, int pIndex = 0)
        {
            return input.GetKeyDown(pKeyCode, pIndex);
        }

        public void Vibrate(float pTime, int pIndex)
        {
            input.Vibrate(pTime, pIndex);
        }
    }
}
