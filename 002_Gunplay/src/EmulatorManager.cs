/*
 * Keeps ServiceEmulator components as children of this singleton. CreateEmulator makes a child
 * GameObject named after the emulator type and adds that component to it. GetEmulators collects
 * the ServiceEmulator components found on this object and its children.
 */
using EvtaRio.Library;
using UnityEngine;


public class EmulatorManager : MonoBehaviorSingleton<EmulatorManager>
{
    public void CreateEmulator<TEmulator>() where TEmulator : ServiceEmulator
    {
        var type = typeof (TEmulator);
        var gameObject = new GameObject(type.ToString());
        gameObject.transform.SetParent(this.gameObject.transform);
        gameObject.AddComponent<TEmulator>();
    }

    public ServiceEmulator[] GetEmulators()
    {
        var result = this.gameObject.GetComponentsInChildren<ServiceEmulator>();
        return result;
    }
}
