// Stand-in for UnityEngine.Object (Unity 4): identity, Unity's "a destroyed object equals null" comparison,
// Destroy (deferred to the frame's end), DontDestroyOnLoad, Instantiate and FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each construction or clone takes the next instance ID, which also serves as the hash code.
    /// Once m_Destroyed is set, the object compares equal to null and converts to false. Destroy
    /// and Instantiate hand their work to EngineLoop.
    /// </summary>
    public class Object
    {
        static int s_NextInstanceID;

        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_BeingDestroyed;
        string m_Name;

        public Object()
        {
            m_InstanceID = ++s_NextInstanceID;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }

        internal virtual void SetName(string value) { m_Name = value; }

        /// <summary>Called once when the object is really destroyed (after OnDisable/OnDestroy).</summary>
        internal virtual void OnEngineDestroy() { }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++s_NextInstanceID;
            copy.m_Destroyed = false;
            copy.m_BeingDestroyed = false;
            return copy;
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
                go = ((Component)target).gameObject;
            if (IsNull(go))
                return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return EngineLoop.Instantiate(original, false, new Vector3(0f, 0f, 0f), new Quaternion(0f, 0f, 0f, 1f));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return EngineLoop.Instantiate(original, true, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = EngineLoop.FindObjectsOfType(type, true);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }
}
