// Stand-in of Unity's navigation: no navmesh, the agent walks straight to its last destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination is Vector3 target)
            {
                var step = speed * Time.deltaTime;
                var gap = target - transform.position;
                transform.position = gap.magnitude <= step ? target : transform.position + gap * (step / gap.magnitude);
            }
        }
    }
}
