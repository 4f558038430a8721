/*
 * Base class for objects run by the TrueSync lockstep loop. It routes the synced start, input and
 * update callbacks to overridable hooks, choosing the AI path or the player path by
 * IsAIController. After the update hook, it advances the attached PhysicalSimulator by the synced
 * delta time and writes the simulator's position back to tsTransform. Subclasses must implement
 * OnInitialization, which runs on synced start.
 */
using TrueSync;
using UnityEngine;

namespace Gunplay.Game
{
    public abstract class TrueSyncBaseBehaviour : TrueSyncBehaviour
    {
        /// <summary>
        /// When false, the AI and player input hooks are skipped, but a local owner still sends its
        /// broadcast.
        /// </summary>
        protected bool IsInputActive = true;
        public virtual PhysicalSimulator Simulator { get; set; }
        public bool IsAIController { get; set; }

        public void SetInputActive(bool pValue)
        {
            IsInputActive = pValue;
        }

        public override void OnSyncedStart()
        {
            OnInitialization();
        }

        public override void OnSyncedInput()
        {
            // Nothing is gathered until the input manager exists and InitialState reports
            // initialization.
            if (GameObjectHolder.Instance.InputManager == null || !InitialState.IsInit)
                return;

            if (IsLocalOwner())
            {
                OnSendLocalBroadcast();
            }
            if (!IsInputActive)
                return;

            if (IsAIController)
            {
                OnAIGetInput();
            }
            else
            {
                OnSimulatorGetInput();
            }
        }

        public override void OnSyncedUpdate()
        {
            if (!InitialState.IsInit)
                return;

            if (IsAIController)
            {
                OnAIInput();
            }
            else
            {
                OnSimulatorSyncedInput();
            }

            // Objects without a simulator still run their input hooks but get no movement.
            if (Simulator == null)
                return;

            Simulator.Update(TrueSyncHolder.Instance.DeltaTime, GetCurrentPosition());
            SyncOutputResult();
        }

        internal TSVector GetCurrentPosition()
        {
            if (tsTransform == null)
                return TSVector.zero;

            return tsTransform.position;
        }

        void SyncOutputResult()
        {
            // A LeaderPhysicalSimulator's movement is not copied back to the transform.
            if (Simulator is LeaderPhysicalSimulator)
                return;

            UpdateMovementResult();
        }
        
        void UpdateMovementResult()
        {
            if (Simulator.Movement != null)
                tsTransform.position = Simulator.Movement.Position;
        }

        public virtual void OnNewInitialization()
        {
            
        }

        public virtual void OnSendLocalBroadcast()
        {
            
        }

        public virtual void OnAIGetInput()
        {
            
        }

        public virtual void OnSimulatorGetInput()
        {
            
        }

        public virtual void OnSimulatorSyncedInput()
        {
            
        }

        public virtual void OnAIInput()
        {
            
        }

        /// <summary>
        /// Only obstacles flagged IsForbiddenOverlap push this object back, and the corrected
        /// position is applied at once rather than on the next update.
        /// </summary>
        public virtual void OnCollision(PhysicalSimulator pOther)
        {
            if (pOther == null)
                return;

            if (pOther.IsForbiddenOverlap)
            {
                Simulator.DoCollisionWithObstacle(pOther);
                UpdateMovementResult();
            }
        }

        public void OnCollision(TrueSyncBaseBehaviour pOther)
        {
            OnCollision(pOther.Simulator);
        }

        /// <summary>
        /// Returns false when either the owner or the local owner is unset, so such objects never
        /// broadcast.
        /// </summary>
        public bool IsLocalOwner()
        {
            if (owner == null)
                return false;

            if (localOwner == null)
                return false;

            return owner.Id == localOwner.Id;
        }

        public bool IsOwnerId(byte pId)
        {
            return pId == owner.Id;
        }

        public abstract void OnInitialization();
    }
}
