// Stand-in for Unity's UnityEngine.AI module: a NavMeshAgent that walks in a straight line.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool updateRotation = true;
        public bool updateUpAxis = true;
        private Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        /// <summary>
        /// Called by the frame after Update: a step toward the last destination at its speed.
        /// </summary>
        internal void Move()
        {
            if (destination != null) transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
        }
    }
}
