// Stand-in for Unity's NavMeshAgent (UnityEngine.AI): there is no navigation mesh here; the agent walks its transform
// straight toward its destination each frame at its speed. It derives from MonoBehaviour (Unity's derives from
// Behaviour) because the stand-in's frame loop sends Update only to MonoBehaviours.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : MonoBehaviour
    {
        private bool m_HasDestination;
        private Vector3 m_Destination;

        [field: SerializeField] public float speed { get; } = 3.5f;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasDestination = true;
            return true;
        }

        private void Update()
        {
            if (!m_HasDestination) return;
            Vector3 toTarget = m_Destination - transform.position;
            float distance = toTarget.magnitude;
            float step = speed * Time.deltaTime;
            transform.position = distance <= step ? m_Destination : transform.position + toTarget / distance * step;
        }
    }
}
