// Stand-in for Unity's NavMeshAgent: no navigation mesh but a flat ground at the agent's height,
// bounded by Host.GroundMin/GroundMax; the agent moves its transform straight at its destination
// at its speed and stops at the stopping distance.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public int avoidancePriority = 50;
        private Vector3? _destination;

        public float remainingDistance
        {
            get { return _destination.HasValue ? Vector3.Distance(transform.position, _destination.Value) : 0f; }
        }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!enabled || !_destination.HasValue || remainingDistance <= stoppingDistance)
                {
                    return Vector3.zero;
                }
                return (_destination.Value - transform.position).normalized * speed;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!enabled)
            {
                return false;
            }
            // The destination is taken on the ground the agent walks on.
            _destination = new Vector3(Mathf.Clamp(target.x, Host.GroundMin.x, Host.GroundMax.x), transform.position.y,
                Mathf.Clamp(target.z, Host.GroundMin.z, Host.GroundMax.z));
            return true;
        }

        public void ResetPath()
        {
            _destination = null;
        }

        internal void Tick()
        {
            if (!updatePosition || !_destination.HasValue)
            {
                return;
            }
            Vector3 step = desiredVelocity * Time.deltaTime;
            float room = remainingDistance - stoppingDistance;
            if (step.magnitude > room)
            {
                step = step.normalized * room;
            }
            transform.position += step;
        }
    }
}
