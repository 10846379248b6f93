// Part of the plain stand-in of the Unity engine API: navigation without a baked mesh. Every point is on
// the mesh, a path is the straight line to its end, and an agent walks it at its speed.

namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathInvalid = 2 }

    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];

        public NavMeshPath() { }

        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    /// <summary>
    /// Holds its own position (nextPosition) and moves it straight towards the destination at its speed each
    /// frame; with updatePosition the transform follows it, otherwise the caller moves the transform and
    /// may set nextPosition back. Stop/Resume pause the walk; ResetPath drops the destination.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 simulated;
        Vector3 end;
        bool hasDestination, placed;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int avoidancePriority { get; set; } = 50;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }

        public bool hasPath { get { return hasDestination; } }
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return hasDestination ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }
        public Vector3 pathEndPosition { get { return hasDestination ? end : nextPosition; } }

        public float remainingDistance { get { return hasDestination ? Vector3.Distance(nextPosition, end) : 0f; } }

        /// <summary>Full speed along the path towards its end; zero once within the stopping distance.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasDestination || isStopped) return Vector3.zero;
                var to = end - nextPosition;
                if (to.magnitude <= Mathf.Max(stoppingDistance, 1e-4f)) return Vector3.zero;
                return to.normalized * speed;
            }
        }

        public Vector3 nextPosition
        {
            get { Place(); return simulated; }
            set { Place(); simulated = value; }
        }

        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (hasDestination) { p.points = new[] { nextPosition, end }; p.status = NavMeshPathStatus.PathComplete; }
                return p;
            }
            set { SetPath(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            end = target;
            hasDestination = true;
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (path == null || path.points.Length == 0 || path.status == NavMeshPathStatus.PathInvalid) { ResetPath(); return false; }
            return SetDestination(path.points[path.points.Length - 1]);
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.points = new[] { nextPosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public void ResetPath()
        {
            hasDestination = false;
            velocity = Vector3.zero;
        }

        public void Stop() { isStopped = true; velocity = Vector3.zero; }
        public void Resume() { isStopped = false; }

        /// <summary>Puts the agent and its transform at the point; the destination stays.</summary>
        public bool Warp(Vector3 newPosition)
        {
            placed = true;
            simulated = newPosition;
            transform.position = newPosition;
            return true;
        }

        void Place()
        {
            if (placed) return;
            placed = true;
            simulated = transform.position;
        }

        internal override void EngineEnable() { placed = false; }

        internal override void EngineUpdate()
        {
            if (updatePosition) simulated = transform.position;
            placed = true;
            float dt = Time.deltaTime;
            var step = desiredVelocity;
            if (step == Vector3.zero || dt <= 0f) { velocity = Vector3.zero; return; }
            var to = end - simulated;
            float move = Mathf.Min(speed * dt, to.magnitude);
            var before = simulated;
            simulated += to.normalized * move;
            velocity = (simulated - before) / dt;
            if (updatePosition) transform.position = simulated;
            if (updateRotation && velocity.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.LookRotation(new Vector3(velocity.x, 0f, velocity.z).sqrMagnitude > 1e-6f ? new Vector3(velocity.x, 0f, velocity.z) : velocity);
        }
    }
}
