// Stand-in for UnityEngine.GameObject (Unity 4): components, activation (SetActive with OnEnable/OnDisable and
// Awake on first activation), layer and tag, GetComponent* with base classes and interfaces, Find by name or
// "a/b" path, SendMessage and the Unity 4 shortcut properties.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the components in a list whose first entry is the Transform made by the constructor;
    /// each GetComponent* call returns matches in the order the components were added, and the
    /// children searches recurse depth-first through the Transform's children. Registration,
    /// activation, messages and the setup of new components all go through EngineLoop.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            SetName(name);
            m_Transform = Transform.Create();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.RegisterGameObject(this);
            if (components != null)
            {
                foreach (Type t in components)
                    AddComponent(t);
            }
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_IsAsset || m_Destroyed)
                    return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            EngineLoop.SetActive(this, value);
        }

        public int layer
        {
            get { return m_Layer; }
            // Unity logs an error for a layer outside 0 to 31, but this setter stores any int.
            set { m_Layer = value; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Unity throws for a tag that is not defined in the project, but this setter stores
            // any string, null included.
            set { m_Tag = value; }
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is honoured here, while Unity also
                // adds the second and third types the attribute can name.
                foreach (Type required in new Type[] { rc.m_Type0 })
                {
                    if (required != null && GetComponent(required) == null)
                        AddComponent(required);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.OnComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                if (type.IsInstanceOfType(m_Components[i]))
                    return m_Components[i];
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                    result.Add(c);
            }
            return result.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(this, type, false, true, result);
            return result.Count > 0 ? result[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(this, type, includeInactive, false, result);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.activeInHierarchy)
                    continue;
                Component c = go.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        static void CollectInChildren(GameObject go, Type type, bool includeInactive, bool firstOnly, List<Component> result)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                        if (firstOnly)
                            return;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, type, includeInactive, firstOnly, result);
                if (firstOnly && result.Count > 0)
                    return;
            }
        }

        static T[] Cast<T>(Component[] components)
        {
            T[] result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
                result[i] = (T)(object)components[i];
            return result;
        }

        public void SendMessage(string methodName, object value) { EngineLoop.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.SendMessage(this, methodName, value, options); }

        /// <summary>
        /// Finds an active object by name; a name with '/' is a path matched against the object and its parents
        /// (a leading '/' asks for the first part to be a root).
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
                return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject go in EngineLoop.s_GameObjects)
            {
                if (go.m_Destroyed || go.GetName() != last || !go.activeInHierarchy)
                    continue;
                Transform t = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.m_Parent;
                    match = t != null && t.m_GameObject.GetName() == parts[i];
                }
                if (match && rooted && t.m_Parent != null)
                    match = false;
                if (match)
                    return go;
            }
            return null;
        }
    }
}
