// Stand-in for Unity's navigation (UnityEngine.AI): the walkable ground is the plane y = 0 inside a
// rectangle the scene sets, and agents walk to their destination in a straight line.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    public static class NavMesh
    {
        public static Vector3 groundMin, groundMax;

        /// <summary>
        /// areaMask is ignored here, whereas Unity returns only points on navmesh areas that the
        /// mask allows.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(Mathf.Clamp(sourcePosition.x, groundMin.x, groundMax.x), 0f, Mathf.Clamp(sourcePosition.z, groundMin.z, groundMax.z)) };
            return (hit.position - sourcePosition).magnitude <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3? m_destination;

        public float speed { get; set; }
        public bool isStopped { get; set; }
        public float remainingDistance => m_destination is Vector3 destination ? (destination - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            return true;
        }

        internal void Move(float deltaTime)
        {
            float remaining = remainingDistance;
            if (isStopped || !enabled || remaining == 0f)
                return;
            Vector3 way = m_destination.Value - transform.position;
            transform.forward = way;
            transform.position = remaining <= speed * deltaTime ? m_destination.Value : transform.position + way * (speed * deltaTime / remaining);
        }
    }
}
