// Stand-in for UnityEngine.AI.NavMeshAgent: moves its object towards the destination in a straight line at its
// speed each frame (no path finding around obstacles).
namespace UnityEngine.AI
{
    /// <summary>An agent walking to a destination.</summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 target;

        public float speed { get; set; } = 3.5f;

        public float stoppingDistance { get; set; }

        public bool isStopped { get; set; }

        public bool hasPath { get; private set; }

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set
            {
                target = value;
                hasPath = true;
            }
        }

        private void Update()
        {
            if (!hasPath || isStopped)
            {
                return;
            }
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, target);
            if (distance <= stoppingDistance)
            {
                hasPath = false;
                return;
            }
            float step = Mathf.Min(speed * Time.deltaTime, distance - stoppingDistance);
            transform.position = position + (target - position).normalized * step;
        }
    }
}
