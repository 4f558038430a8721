/*
 * Ties three singletons to this component's lifetime and ticks them from the TrueSync physics
 * loop. Awake initializes CollisionForwarder, SingletonHolder and StakingTrigger, and OnDestroy
 * finalizes them in the same order. Start hooks the 3D world's PostStep event, so scheduling
 * follows the physics timestep instead of Unity frames.
 */
using UnityEngine;
using TrueSync.Physics3D;

namespace Gunplay.Game
{
    public class PhysicalUpdater : MonoBehaviour
    {
        #region Main Methods

        private void Awake()
        {
            CollisionForwarder.Instance.DoInitialization();
            SingletonHolder.Instance.DoInitialization();
            StakingTrigger.Instance.DoInitialization();
        }

        private void OnDestroy()
        {
            CollisionForwarder.Instance.DoFinalization();
            SingletonHolder.Instance.DoFinalization();
            StakingTrigger.Instance.DoFinalization();
        }

        private void Start()
        {
            var world = TrueSync.PhysicsManager.instance.GetWorld() as TrueSync.Physics3D.World;
            world.Events.PostStep += OnWorldPostStep;
        }

        private void OnWorldPostStep(TrueSync.FP pTimestep)
        {
            // The update and collision schedulers wait for SingletonHolder's initialization flag,
            // but StakingTrigger updates on every step regardless.
            if (SingletonHolder.Instance.IsInitializationOver)
            {
                SingletonHolder.Instance.UpdateScheduler.Update(pTimestep);
                SingletonHolder.Instance.CollisionScheduler.Update();
            }

            StakingTrigger.Instance.Update();
        }
        #endregion
    }
}
