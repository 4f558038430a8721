/*
 * Relays each collision event to the TrueSyncBaseBehaviour that owns the first body, passing it
 * either the other body's owner or, when that body has none, the body itself.
 */
using UnityEngine;
using EvtaRio.Library;
namespace Gunplay.Game
{
  public class CollisionForwarder
  {
    private static CollisionForwarder instance;
    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static CollisionForwarder Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new CollisionForwarder();
        }

        return instance;
      }
    }

    /// <summary>
    /// Collisions are relayed only after this call; DoFinalization removes the same listener.
    /// </summary>
    public void DoInitialization()
    {
      EventCenter.AddListener (GameEvent.COLLISION, OnCollision);
    }

    public void DoFinalization()
    {
      EventCenter.RemoveListener (GameEvent.COLLISION, OnCollision);
    }

    private void OnCollision(EventData pData)
    {
      CollisionEventData aCollisionEventData = pData as CollisionEventData;

      TrueSyncBaseBehaviour aCurrentOwner = GetOwner (aCollisionEventData.Current);
      TrueSyncBaseBehaviour aOtherOwner = GetOwner (aCollisionEventData.Other);

      // Only the first body's owner is told, and a collision whose first body has no owner is
      // dropped.
      if (aCurrentOwner != null)
      {
        if (aOtherOwner == null)
        {
          aCurrentOwner.OnCollision (aCollisionEventData.Other);
        }
        else
        {
          aCurrentOwner.OnCollision (aOtherOwner);
        }
      }
    }

    private TrueSyncBaseBehaviour GetOwner(PhysicalSimulator pSimulator)
    {
      // The as cast yields null when ClassOwner is not a TrueSyncBaseBehaviour, which OnCollision
      // treats as having no owner.
      TrueSyncBaseBehaviour aOwner = pSimulator.ClassOwner as TrueSyncBaseBehaviour;

      return aOwner;
    }
  }
}
