// Stand-in for UnityEngine.Rigidbody (Unity 4): no dynamics; it marks the body whose object also receives
// the trigger messages of the colliders on it and on its children.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;
        Vector3 m_Velocity;

        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
    }
}
