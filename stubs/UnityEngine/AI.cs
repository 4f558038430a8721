// Stand-in for UnityEngine.AI: the NavMesh is the flat plane y = 0 everywhere; a NavMeshAgent walks straight (in x/z)
// toward its destination, accelerating to its speed and turning at its angular speed, once a frame through the
// physics step (Physics.cs).
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The plane covers everything, so a sample always succeeds at the point straight below or above.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // maxDistance and areaMask are ignored, so this stub always succeeds, unlike Unity,
            // which returns false when no NavMesh lies within maxDistance.
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return true;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class NavMeshAgent : Behaviour, IFrameStep
    {
        Vector3 destination;
        bool stopped;

        public NavMeshAgent() { Physics.Hook(); }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int avoidancePriority { get; set; } = 50;
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public Vector3 velocity { get; set; }
        public bool hasPath { get; private set; }
        public float remainingDistance { get { return hasPath ? Flat(destination - transform.position).magnitude : 0f; } }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }
        /// <summary>
        /// Adds the raw offset, unlike Unity, which keeps the agent on the NavMesh.
        /// </summary>
        public void Move(Vector3 offset) { transform.position += offset; }
        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public void Resume() { stopped = false; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        void IFrameStep.FrameStep()
        {
            if (!enabled || !hasPath || stopped) return;
            Vector3 to = Flat(destination - transform.position);
            float dist = to.magnitude, dt = Time.deltaTime;
            if (dist <= stoppingDistance || dist < 1e-4f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 dir = to / dist;
            // autoBraking is ignored: speed never drops before the stop, unlike Unity.
            float v = Mathf.Min(speed, velocity.magnitude + acceleration * dt);
            velocity = dir * v;
            transform.position += dir * Mathf.Min(v * dt, dist);
            if (v > 0f) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
        }
    }
}
