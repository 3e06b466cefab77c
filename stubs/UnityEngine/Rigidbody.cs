// Stand-in for UnityEngine.Rigidbody (Unity 4): no dynamics; it marks the body whose object also receives
// the trigger messages of the colliders on it and on its children.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
    }
}
