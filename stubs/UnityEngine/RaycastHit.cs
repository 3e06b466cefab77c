// Stand-in for UnityEngine.RaycastHit (Unity 4): what a ray cast hit. The stand-in's casts hit nothing.
namespace UnityEngine
{
    public struct RaycastHit
    {
        Vector3 m_Point;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
    }
}
