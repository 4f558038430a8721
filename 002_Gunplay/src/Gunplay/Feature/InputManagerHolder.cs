/*
 * Keeps the input managers of the menu screens on one object that lives across scene loads.
 * DoInitialization adds the login screen's input manager the first time it runs.
 */
using EvtaRio.Library;

namespace Gunplay.Feature
{
    public class InputManagerHolder : MonoBehaviorSingleton<InputManagerHolder>
    {
        public LoginInputManager LoginInputManager { get; private set; }

        public void DoInitialization()
        {
            if (LoginInputManager == null)
            {
                LoginInputManager = gameObject.AddComponent<LoginInputManager>();
            }
        }
    }
}
