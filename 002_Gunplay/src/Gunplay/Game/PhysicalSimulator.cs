/*
 * Base for the fixed-point simulators. It holds identity, layer, speed, collision bounds, an
 * optional NavMeshAgent and the resolved Movement position. It also provides an axis-aligned
 * push-out against obstacles in the XZ plane. Subclasses move in Update and record their last step
 * in Heading, which DoCollisionWithObstacle uses to decide which obstacle faces block the move
 * before correcting Movement. SetNewPosition queues a one-shot teleport that a subclass picks up
 * through UpdateNewPositionIfNeeded at the start of its own Update. Only the two-argument
 * constructor creates Movement.
 */
namespace Gunplay.Game
{
    using TrueSync;
    using UnityEngine;
    using UnityEngine.AI;

    public abstract class PhysicalSimulator
    {
        /// <summary>
        /// Displacement of the last completed move; zero makes DoCollisionWithObstacle skip
        /// correction.
        /// </summary>
        protected TSVector Heading;

        /// <summary>
        /// Scratch fields written and read only by BlockXZ and DoCollisionWithObstacle.
        /// </summary>
        private TSVector _adjustedPosition;

        private TSVector _currentBoundsHalfSize;

        private TSVector _currentBoundsMin;

        private TSVector _currentBoundsMax;

        private TSVector _obstacleBoundsMin;

        private TSVector _obstacleBoundsMax;

        private FP _newX;

        private FP _newZ;

        private FP _detectedEdge;
        /// <summary>
        /// Pending teleport target; TSVector.zero marks none pending.
        /// </summary>
        private TSVector _newPosition;

        /// <summary>
        /// Layer indices added through SetIgnoreCollisionLayer; ResetIgnoreCollisionLayer swaps in
        /// a new empty instance, so holders of the old reference keep the old contents.
        /// </summary>
        public LayerEnumerator IgnoreCollisionLayer = new LayerEnumerator();
        public PhysicalSimulator(string pName, TSVector pPosition) : this(pName)
        {
            IgnoreCollisionLayer = new LayerEnumerator();
            // Starts Movement at the spawn position; simulators built with the one-argument
            // constructor keep Movement null, which UpdateMovement tolerates.
            Movement = new MovementResult(pPosition);
        }

        public PhysicalSimulator(string pName)
        {
            Name = pName;
            LayerIndex = 0;
           
        }

        public abstract void Update(FP pDeltaTime, TSVector pCurrentPosition);

        public string Name { get; private set; }

        public object ClassOwner { get; private set; }

        public int LayerIndex { get; private set; }

        public bool IsForbiddenOverlap { get; private set; }

        public TSBounds CollisionBounds { get; private set; }

        public TSRange InitialRange { get; private set; }

        public FP Speed { get; private set; }

        public PhysicalSimulator FollowTarget { get; private set; }

        public NavMeshAgent Agent { get; private set; }

        public MovementResult Movement { get; private set; }

        protected void UpdateMovement(TSVector pPosition)
        {
            if (Movement != null)
            {
                // While the agent reports IsMoving, the agent's transform is the source of the
                // position and the passed position is ignored.
                if (this.Agent != null && this.Agent.IsMoving())
                {
                    Movement.Update(this.Agent.transform.position.ToTSVector());
                }
                else
                {
                    Movement.Update(pPosition);
                }
            }
        }

        public void SetClassOwner(object pClassOwner)
        {
            ClassOwner = pClassOwner;
        }

        public void SetSpeed(FP pSpeed)
        {
            Speed = pSpeed;
        }

        public void SetLayer(int pLayerIndex)
        {
            LayerIndex = pLayerIndex;
        }

        public void SetLayer(string pLayerName)
        {
            // LayerMask.NameToLayer returns -1 for an unknown name, and that value is stored as
            // is.
            LayerIndex = LayerMask.NameToLayer(pLayerName);
        }

        public void SetForbiddenOverlap(bool pValue)
        {
            IsForbiddenOverlap = pValue;
        }

        public void SetCollisionBounds(TSBounds pBounds)
        {
            CollisionBounds = pBounds;
            // InitialRange copies Min and Max at the time of this call; since CollisionBounds has
            // a private setter, only this method changes either.
            this.InitialRange = new TSRange(CollisionBounds.Min, CollisionBounds.Max);
        }

        public void ResetIgnoreCollisionLayer()
        {
            IgnoreCollisionLayer = new LayerEnumerator();
        }

        public void SetIgnoreCollisionLayer(int pIgnoreCollisionLayerIndex)
        {
            IgnoreCollisionLayer.AddLayer(pIgnoreCollisionLayerIndex);
        }

        public void SetIgnoreCollisionLayer(string pLayerName)
        {
            IgnoreCollisionLayer.AddLayer(LayerMask.NameToLayer(pLayerName));
        }

        public void DoCollisionWithObstacle(PhysicalSimulator pObstacle)
        {
            // The base class never sets Heading, so a simulator that has not moved returns here
            // without touching Movement, even when Movement is null.
            if (this.Heading != TSVector.zero)
            {
                // The own box is centered on Movement.Position, while the obstacle's
                // CollisionBounds are used as absolute world bounds.
                this._adjustedPosition = this.BlockXZ(this.Movement.Position, this.Heading, pObstacle.CollisionBounds);

                this.Movement.Update(this._adjustedPosition);
            }
        }

        /// <summary>
        /// Pushes the own box out of one obstacle face on x and on z separately, choosing the face
        /// by heading sign. When both axes need a correction, it reverts the whole step by
        /// subtracting the heading instead. Y is never changed.
        /// </summary>
        private TSVector BlockXZ(TSVector pPosition, TSVector pHeading, TSBounds pObstacleBounds)
        {
            this._currentBoundsHalfSize = this.CollisionBounds.Extents;
            this._currentBoundsMin = pPosition - this._currentBoundsHalfSize;
            this._currentBoundsMax = pPosition + this._currentBoundsHalfSize;

            this._obstacleBoundsMin = pObstacleBounds.Min;
            this._obstacleBoundsMax = pObstacleBounds.Max;
            this._newX = 0;
            this._newZ = 0;

            // The x pass is skipped when one box's z face lies exactly on the other's opposite z
            // face; there is no other z-overlap test.
            if (this._currentBoundsMax.z != this._obstacleBoundsMin.z && this._currentBoundsMin.z != this._obstacleBoundsMax.z)
            {
                this._detectedEdge = this._obstacleBoundsMin.x;

                if (this._currentBoundsMax.x >= this._detectedEdge && this._currentBoundsMin.x <= this._detectedEdge)
                {
                    if (pHeading.x > 0)
                    {
                        // Snaps own max x onto the obstacle's min x: half size 0.5 at x 9.8 spans
                        // 9.3 to 10.3, straddling edge 10 while moving +x, which gives newX 9.5.
                        this._newX = this._detectedEdge - this._currentBoundsHalfSize.x;
                    }
                }
                else
                {
                    this._detectedEdge = this._obstacleBoundsMax.x;

                    if (this._currentBoundsMin.x <= this._detectedEdge && this._currentBoundsMax.x >= this._detectedEdge && pHeading.x < 0)
                    {
                        // Mirror case: straddling the obstacle's max x while moving -x puts own
                        // min x on that edge.
                        this._newX = this._detectedEdge + this._currentBoundsHalfSize.x;
                    }
                }
            }

            // Same scheme for z, gated on the x faces instead.
            if (this._currentBoundsMax.x != this._obstacleBoundsMin.x && this._currentBoundsMin.x != this._obstacleBoundsMax.x)
            {  this._detectedEdge = this._obstacleBoundsMin.z;

                if (this._currentBoundsMax.z >= this._detectedEdge && this._currentBoundsMin.z <= this._detectedEdge)
                {
                    if (pHeading.z > 0)
                    {
                        this._newZ = this._detectedEdge - this._currentBoundsHalfSize.z;
                    }
                }
                else
                {
                    this._detectedEdge = this._obstacleBoundsMax.z;

                    if (this._currentBoundsMin.z <= this._detectedEdge && this._currentBoundsMax.z >= this._detectedEdge && pHeading.z < 0)
                    {
                        this._newZ = this._detectedEdge + this._currentBoundsHalfSize.z;
                    }
                }
            }

            // 0 doubles as no correction, so a correction whose target coordinate is exactly 0
            // counts as none; corrections on both axes at once undo the whole step.
            if (this._newX != 0 && this._newZ != 0)
            {
                pPosition -= pHeading;
            }
            else if (this._newX != 0)
            {
                pPosition.x = this._newX;
            }
            else if (this._newZ != 0)
            {
                pPosition.z = this._newZ;
            }

            return pPosition;
        }
        public void StartFollow(PhysicalSimulator pTarget)
        {
            FollowTarget = pTarget;
        }

        public void StopFollow()
        {
            FollowTarget = null;
        }
        public void SetNewPosition(TSVector pNewPosition)
        {
            this._newPosition = pNewPosition;
        }
        public void UpdateNewPositionIfNeeded(ref TSVector pCurrentPosition)
        {
            // Consumed once: the target overrides the caller's position for one tick, then the
            // marker resets; a request for exactly the origin has no effect because zero means
            // none pending.
            if (this._newPosition != TSVector.zero)
            {
                pCurrentPosition = this._newPosition;
                this._newPosition = TSVector.zero;
            }
        }
        public void SetNavMeshAgent(NavMeshAgent agent)
        {
            this.Agent = agent;
        }

        public virtual void SyncInput(object pInputParameter) { }
    }
}
