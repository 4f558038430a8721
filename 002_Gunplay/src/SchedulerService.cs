/*
 * Turns the collider on or off on the behaviour that owns a physical simulator, and adds or
 * removes objects from the shared update behaviour's list so they start or stop receiving updates.
 */
using UnityEngine;
using Gunplay.Game;
using EvtaRio.Library;

/// <summary>
/// 運算服務
/// </summary>
public class SchedulerService
{
    public static void EnableCollision(PhysicalSimulator simulator)
    {
        // The owner is taken to be a TrueSyncBaseBehaviour. Only a missing Collider is tolerated,
        // and then nothing changes.
        Collider collider = (simulator.ClassOwner as TrueSyncBaseBehaviour).GetComponent<Collider>();
        if (collider != null)
            collider.enabled = true;
    }

    public static void DisableCollision(PhysicalSimulator simulator)
    {
        Collider collider = (simulator.ClassOwner as TrueSyncBaseBehaviour).GetComponent<Collider>();
        if (collider != null)
            collider.enabled = false;
    }

    public static void EnableUpdate(IUpdatable pUpdatableObject)
    {
        SingletonHolder.Instance.UpdateBehaviour.AddUpdatableObject(pUpdatableObject);
    }

    public static void DisableUpdate(IUpdatable pUpdatableObject)
    {
        SingletonHolder.Instance.UpdateBehaviour.RemoveUpdatableObject(pUpdatableObject);
    }
}
