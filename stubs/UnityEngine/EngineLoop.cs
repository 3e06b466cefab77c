// Part of the Unity engine stand-in (no Unity counterpart): the player loop. It keeps the scene's objects and
// script components, calls Unity's lifecycle messages by name, runs Invoke timers and coroutines, carries out
// deferred Destroy and level loads, and clones hierarchies for Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineLoop
    {
        internal sealed class BehaviourMethods
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        }

        sealed class PendingDestroy
        {
            public Object target;
            public double due;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public float rate;
            public bool repeating;
            public bool cancelled;
        }

        sealed class PendingLevel
        {
            public int index;
            public AsyncOperation operation;
        }

        const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Scene objects in creation order (registered resources are taken out).
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<Type, BehaviourMethods> s_MethodCache = new Dictionary<Type, BehaviourMethods>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_NamedMethodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> s_Levels = new Dictionary<int, KeyValuePair<string, Action>>();
        static PendingLevel s_PendingLevel;

        // While above zero (a level builder or Instantiate is running) new components wait for their Awake.
        internal static int s_SuspendAwake;
        // Counts frames from their start, so a coroutine step taken during a frame is not repeated in it.
        static int s_FrameSerial;

        // ---------------------------------------------------------------- registration and lifecycle

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void OnComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null)
                return;
            mb.m_Methods = GetMethods(mb.GetType());
            s_Behaviours.Add(mb);
            // While a level builder or Instantiate is running (s_SuspendAwake above zero), a new
            // script's Awake and OnEnable wait until that builder or clone finishes; Unity's
            // AddComponent calls Awake before it returns.
            if (s_SuspendAwake == 0 && mb.m_GameObject.activeInHierarchy)
                ActivateBehaviour(mb);
        }

        internal static BehaviourMethods GetMethods(Type type)
        {
            BehaviourMethods m;
            if (!s_MethodCache.TryGetValue(type, out m))
            {
                m = new BehaviourMethods
                {
                    Awake = FindMethod(type, "Awake"),
                    OnEnable = FindMethod(type, "OnEnable"),
                    Start = FindMethod(type, "Start"),
                    Update = FindMethod(type, "Update"),
                    FixedUpdate = FindMethod(type, "FixedUpdate"),
                    LateUpdate = FindMethod(type, "LateUpdate"),
                    OnDisable = FindMethod(type, "OnDisable"),
                    OnDestroy = FindMethod(type, "OnDestroy"),
                };
                s_MethodCache[type] = m;
            }
            return m;
        }

        // A parameterless instance method of any visibility, declared on the type or a base class below MonoBehaviour.
        static MethodInfo FindMethod(Type type, string name)
        {
            foreach (MethodInfo mi in FindNamedMethods(type, name))
            {
                if (mi.GetParameters().Length == 0)
                    return mi;
            }
            return null;
        }

        static MethodInfo[] FindNamedMethods(Type type, string name)
        {
            MethodInfo[] result;
            if (s_NamedMethodCache.TryGetValue((type, name), out result))
                return result;
            List<MethodInfo> found = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(DeclaredInstance))
                {
                    if (mi.Name == name && !mi.IsAbstract && !mi.ContainsGenericParameters && mi.GetParameters().Length <= 1)
                        found.Add(mi);
                }
            }
            result = found.ToArray();
            s_NamedMethodCache[(type, name)] = result;
            return result;
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        static void CallLifecycle(MonoBehaviour mb, MethodInfo method)
        {
            if (method == null)
                return;
            object result = Call(mb, method, null);
            IEnumerator routine = result as IEnumerator;
            // Any of these messages that returns an IEnumerator runs as a coroutine here, Awake
            // and OnDestroy included; Unity does this for Start but not for Awake.
            if (routine != null)
                StartCoroutine(mb, routine);
        }

        /// <summary>Awake on the first activation, then OnEnable when the behaviour is enabled.</summary>
        internal static void ActivateBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
                return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallLifecycle(mb, mb.m_Methods.Awake);
            }
            UpdateEnabledState(mb);
        }

        internal static void UpdateEnabledState(MonoBehaviour mb)
        {
            bool shouldBeEnabled = !mb.m_Destroyed && !mb.m_BeingDestroyed && mb.m_Awoken && mb.m_Enabled
                && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
            if (shouldBeEnabled && !mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = true;
                CallLifecycle(mb, mb.m_Methods.OnEnable);
            }
            else if (!shouldBeEnabled && mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = false;
                CallLifecycle(mb, mb.m_Methods.OnDisable);
            }
        }

        internal static void CollectSubtree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectSubtree(child.m_GameObject, result);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value)
                return;
            bool wasActive = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            if (go.activeInHierarchy != wasActive)
                OnHierarchyActiveChanged(go, !wasActive);
        }

        /// <summary>The object's activeInHierarchy has just changed: tell the components of its whole subtree.</summary>
        internal static void OnHierarchyActiveChanged(GameObject go, bool nowActive)
        {
            List<GameObject> objects = new List<GameObject>();
            CollectSubtree(go, objects);
            foreach (GameObject g in objects)
            {
                if (g.m_Destroyed)
                    continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || mb.m_Destroyed)
                        continue;
                    if (nowActive)
                    {
                        if (s_SuspendAwake == 0)
                            ActivateBehaviour(mb);
                    }
                    else
                    {
                        UpdateEnabledState(mb);
                        if (!g.activeInHierarchy)
                            StopAllCoroutines(mb);
                    }
                }
            }
        }

        /// <summary>Awake/OnEnable for every behaviour that is active and not yet awake or enabled (creation order).</summary>
        internal static void ActivatePending()
        {
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (!mb.m_Destroyed && (!mb.m_Awoken || !mb.m_EnabledCalled) && mb.m_GameObject.activeInHierarchy)
                    ActivateBehaviour(mb);
            }
        }

        /// <summary>Takes a registered resource out of the scene: it gets no more updates and Find does not see it.</summary>
        internal static void MakeAsset(GameObject go)
        {
            List<GameObject> objects = new List<GameObject>();
            CollectSubtree(go, objects);
            foreach (GameObject g in objects)
            {
                g.m_IsAsset = true;
                s_GameObjects.Remove(g);
                foreach (Component c in g.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null)
                        continue;
                    s_Behaviours.Remove(mb);
                    StopAllCoroutines(mb);
                    CancelInvoke(mb, null);
                }
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new PendingDestroy { target = obj, due = Time.s_Time + Math.Max(0f, delay) });
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj) || obj.m_BeingDestroyed)
                return;
            if (obj is GameObject)
                DestroyGameObject((GameObject)obj);
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component)
                DestroyComponent((Component)obj);
            else
            {
                obj.m_Destroyed = true;
                obj.OnEngineDestroy();
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> objects = new List<GameObject>();
            CollectSubtree(go, objects);
            foreach (GameObject g in objects)
                g.m_BeingDestroyed = true;
            // OnDisable on the enabled scripts, then OnDestroy on those that were awake.
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_EnabledCalled)
                    {
                        mb.m_EnabledCalled = false;
                        CallLifecycle(mb, mb.m_Methods.OnDisable);
                    }
                }
            }
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        mb.m_BeingDestroyed = true;
                        CallLifecycle(mb, mb.m_Methods.OnDestroy);
                    }
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
                parent.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.m_Components.ToArray())
                    MarkComponentDestroyed(c);
                g.m_Destroyed = true;
                g.OnEngineDestroy();
                s_GameObjects.Remove(g);
            }
        }

        static void DestroyComponent(Component c)
        {
            c.m_BeingDestroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                if (mb.m_EnabledCalled)
                {
                    mb.m_EnabledCalled = false;
                    CallLifecycle(mb, mb.m_Methods.OnDisable);
                }
                if (mb.m_Awoken)
                    CallLifecycle(mb, mb.m_Methods.OnDestroy);
            }
            if (c.m_GameObject != null)
                c.m_GameObject.m_Components.Remove(c);
            MarkComponentDestroyed(c);
        }

        static void MarkComponentDestroyed(Component c)
        {
            if (c.m_Destroyed)
                return;
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
            c.OnEngineDestroy();
        }

        static void RunPendingDestroys()
        {
            for (int pass = 0; pass < 100 && s_PendingDestroys.Count > 0; pass++)
            {
                List<PendingDestroy> due = new List<PendingDestroy>();
                for (int i = s_PendingDestroys.Count - 1; i >= 0; i--)
                {
                    if (s_PendingDestroys[i].due <= Time.s_Time + 1e-9)
                    {
                        due.Add(s_PendingDestroys[i]);
                        s_PendingDestroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                    break;
                for (int i = due.Count - 1; i >= 0; i--)
                    DestroyNow(due[i].target);
            }
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component)
                source = ((Component)original).m_GameObject;
            if ((object)source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            s_SuspendAwake++;
            try
            {
                root = CloneGameObject(source, null, map);
                root.name = source.name + "(Clone)";
                root.m_Transform.m_LocalPosition = placed ? position : source.m_Transform.position;
                root.m_Transform.m_LocalRotation = placed ? rotation : source.m_Transform.rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                        ObjectCloner.CopyFields(pair.Key, pair.Value, map);
                }
            }
            finally
            {
                s_SuspendAwake--;
            }
            // Inside a level builder, an active clone's Awake and OnEnable wait for
            // ActivatePending after the builder returns, while Unity's Instantiate calls them on
            // an active clone before returning.
            if (s_SuspendAwake == 0 && root.activeInHierarchy)
            {
                List<GameObject> objects = new List<GameObject>();
                CollectSubtree(root, objects);
                foreach (GameObject g in objects)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null)
                            ActivateBehaviour(mb);
                    }
                }
            }
            return (Object)map[original];
        }

        static GameObject CloneGameObject(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            Transform st = source.m_Transform, t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(t);
            }
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.m_Components.ToArray())
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
                OnComponentAdded(copy);
            }
            foreach (Transform child in st.m_Children.ToArray())
                CloneGameObject(child.m_GameObject, go, map);
            return go;
        }

        // ---------------------------------------------------------------- find

        internal static Object[] FindObjectsOfType(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                        result.Add(c);
                }
                if (firstOnly && result.Count > 0)
                    break;
            }
            return result.ToArray();
        }

        // ---------------------------------------------------------------- messages

        static bool SelectMethod(Type type, string methodName, object value, out MethodInfo method, out object[] args)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo mi in FindNamedMethods(type, methodName))
            {
                ParameterInfo[] ps = mi.GetParameters();
                if (ps.Length == 0)
                {
                    if (none == null) none = mi;
                }
                else if (one == null)
                {
                    Type pt = ps[0].ParameterType;
                    if (value == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(value))
                        one = mi;
                }
            }
            if (value == null && none != null)
            {
                method = none;
                args = null;
                return true;
            }
            if (one != null)
            {
                method = one;
                args = new object[] { value };
                return true;
            }
            method = none;
            args = null;
            return none != null;
        }

        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>(1);
            targets.Add(go);
            SendMessage(targets, methodName, value, options);
        }

        /// <summary>Calls the named method on every script of the active objects given; by Unity's rules for SendMessage.</summary>
        internal static void SendMessage(List<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || mb.m_Destroyed)
                        continue;
                    MethodInfo method;
                    object[] args;
                    if (SelectMethod(mb.GetType(), methodName, value, out method, out args))
                    {
                        received = true;
                        Call(mb, method, args);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---------------------------------------------------------------- invoke

        internal static void AddInvoke(MonoBehaviour mb, string methodName, float time, float repeatRate, bool repeating)
        {
            s_Invokes.Add(new InvokeEntry
            {
                owner = mb,
                methodName = methodName,
                due = Time.timeAsDouble + time,
                rate = repeatRate,
                repeating = repeating,
            });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.owner, mb) && (methodName == null || e.methodName == methodName))
                    e.cancelled = true;
            }
        }

        static void RunInvokes()
        {
            int count = s_Invokes.Count;
            for (int i = 0; i < count; i++)
            {
                InvokeEntry e = s_Invokes[i];
                if (e.cancelled)
                    continue;
                if (e.owner.m_Destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (!e.owner.m_GameObject.activeInHierarchy)
                    continue;
                for (int n = 0; n < 1000 && !e.cancelled && e.due <= Time.s_Time + 1e-9; n++)
                {
                    if (e.repeating && e.rate > 0f)
                        e.due += e.rate;
                    else
                        e.cancelled = true;
                    MethodInfo method = FindMethod(e.owner.GetType(), e.methodName);
                    if (method == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
                        e.cancelled = true;
                        break;
                    }
                    Call(e.owner, method, null);
                    if (e.owner.m_Destroyed || !e.owner.m_GameObject.activeInHierarchy)
                        break;
                }
            }
            s_Invokes.RemoveAll(x => x.cancelled);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = mb, m_Routine = routine };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_LastStepFrame = s_FrameSerial;
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done)
                return;
            if (!more)
            {
                Finish(co);
                return;
            }
            SetWait(co, co.m_Routine.Current);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            Coroutine waiter = co.m_Waiter;
            co.m_Waiter = null;
            if (waiter != null && !waiter.m_Done)
                Step(waiter);
        }

        static void SetWait(Coroutine co, object current)
        {
            co.m_Wait = current;
            co.m_WaitKind = Coroutine.WaitKind.NextFrame;
            if (current == null)
                return;
            if (current is WaitForSeconds)
            {
                co.m_WaitKind = Coroutine.WaitKind.Seconds;
                co.m_ResumeTime = Time.timeAsDouble + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForEndOfFrame)
                co.m_WaitKind = Coroutine.WaitKind.EndOfFrame;
            else if (current is WaitForFixedUpdate)
                co.m_WaitKind = Coroutine.WaitKind.FixedUpdate;
            else if (current is Coroutine)
            {
                Coroutine child = (Coroutine)current;
                if (!child.m_Done)
                {
                    co.m_WaitKind = Coroutine.WaitKind.Coroutine;
                    child.m_Waiter = co;
                }
            }
            else if (current is IEnumerator)
            {
                Coroutine child = StartCoroutine(co.m_Owner, (IEnumerator)current);
                if (child != null && !child.m_Done)
                {
                    co.m_WaitKind = Coroutine.WaitKind.Coroutine;
                    co.m_Wait = child;
                    child.m_Waiter = co;
                }
            }
            else if (current is WWW || current is AsyncOperation)
                co.m_WaitKind = Coroutine.WaitKind.Poll;
        }

        static bool IsDone(object wait)
        {
            WWW www = wait as WWW;
            if (www != null)
                return www.isDone;
            AsyncOperation op = wait as AsyncOperation;
            return op == null || op.isDone;
        }

        static void RunCoroutines(Coroutine.WaitKind phase)
        {
            int count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = s_Coroutines[i];
                if (co.m_Done)
                    continue;
                bool resume;
                switch (co.m_WaitKind)
                {
                    case Coroutine.WaitKind.NextFrame:
                        resume = phase == Coroutine.WaitKind.NextFrame && co.m_LastStepFrame != s_FrameSerial;
                        break;
                    case Coroutine.WaitKind.Seconds:
                        resume = phase == Coroutine.WaitKind.NextFrame && co.m_LastStepFrame != s_FrameSerial
                            && Time.s_Time + 1e-9 >= co.m_ResumeTime;
                        break;
                    case Coroutine.WaitKind.Poll:
                        resume = phase == Coroutine.WaitKind.NextFrame && co.m_LastStepFrame != s_FrameSerial && IsDone(co.m_Wait);
                        break;
                    case Coroutine.WaitKind.EndOfFrame:
                        resume = phase == Coroutine.WaitKind.EndOfFrame;
                        break;
                    case Coroutine.WaitKind.FixedUpdate:
                        resume = phase == Coroutine.WaitKind.FixedUpdate;
                        break;
                    default:
                        resume = false;
                        break;
                }
                if (resume)
                    Step(co);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, mb))
                    co.m_Done = true;
            }
        }

        // ---------------------------------------------------------------- levels

        internal static void RegisterLevel(int index, string name, Action build)
        {
            s_Levels[index] = new KeyValuePair<string, Action>(name, build);
        }

        internal static int FindLevel(string name)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> level in s_Levels)
            {
                if (level.Value.Key == name)
                    return level.Key;
            }
            return -1;
        }

        /// <summary>
        /// The load happens at the end of the current frame; asked for between frames, at the start of the next one.
        /// Until then the old scene stays as it is.
        /// </summary>
        internal static AsyncOperation RequestLoadLevel(int index, string nameForError)
        {
            if (!s_Levels.ContainsKey(index))
            {
                Debug.LogError("Level '" + (nameForError ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            // LoadLevelAsync takes this path too, so its level is not loaded in the background as
            // in Unity: the whole builder runs in one call when RunPendingLevel is reached, and
            // only then is isDone set.
            s_PendingLevel = new PendingLevel { index = index, operation = op };
            return op;
        }

        static void LoadLevelNow(int index)
        {
            KeyValuePair<string, Action> level = s_Levels[index];
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                    DestroyNow(go);
            }
            Application.s_LoadedLevel = index;
            s_SuspendAwake++;
            try
            {
                if (level.Value != null)
                    level.Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_SuspendAwake--;
            }
            if (s_SuspendAwake == 0)
                ActivatePending();
        }

        static void RunPendingLevel()
        {
            PendingLevel pending = s_PendingLevel;
            if (pending == null)
                return;
            s_PendingLevel = null;
            LoadLevelNow(pending.index);
            pending.operation.m_IsDone = true;
        }

        // ---------------------------------------------------------------- frame

        internal static void RunFrame(float deltaTime)
        {
            s_FrameSerial++;
            try
            {
                Time.BeginFrame(deltaTime);
                RunPendingLevel();

                // Start, once, before the first update of every enabled script on an active object.
                for (int i = 0; i < s_Behaviours.Count; i++)
                {
                    MonoBehaviour mb = s_Behaviours[i];
                    if (!mb.m_Started && mb.m_EnabledCalled && !mb.m_Destroyed)
                    {
                        mb.m_Started = true;
                        CallLifecycle(mb, mb.m_Methods.Start);
                    }
                }

                RunFixedSteps();

                RunUpdatePass(2);
                RunInvokes();
                RunCoroutines(Coroutine.WaitKind.NextFrame);
                RunUpdatePass(3);
                RunCoroutines(Coroutine.WaitKind.EndOfFrame);

                // Destroy calls are carried out only here, after the end-of-frame coroutines;
                // Unity carries them out after the Update loop and before rendering, so its
                // WaitForEndOfFrame code no longer sees those objects.
                RunPendingDestroys();
                RunPendingLevel();
                Input.EndFrame();
                Time.s_FrameCount++;
            }
            finally
            {
                s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
                s_Coroutines.RemoveAll(co => co.m_Done);
            }
        }

        static void RunFixedSteps()
        {
            float step = Time.fixedDeltaTime;
            int steps = 0;
            // At most 100 fixed steps run per frame, and the leftover backlog is then dropped
            // below; Unity limits catch-up by Time.maximumDeltaTime instead. Example: with a
            // fixedDeltaTime of 0.02, a 3 s frame would need 150 steps, so 100 run and the fixed
            // time then jumps to the frame time.
            while (Time.s_FixedTime + step <= Time.s_Time + 1e-7 && steps < 100)
            {
                Time.s_FixedTime += step;
                Time.s_InFixedStep = true;
                try
                {
                    RunUpdatePass(1);
                    Physics.Step();
                    RunCoroutines(Coroutine.WaitKind.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
                steps++;
            }
            if (Time.s_FixedTime + step <= Time.s_Time)
                Time.s_FixedTime = Time.s_Time;
        }

        // pass: 1 FixedUpdate, 2 Update, 3 LateUpdate; only scripts that have started and are enabled on an active object.
        static void RunUpdatePass(int pass)
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (!mb.m_Started || !mb.m_EnabledCalled || mb.m_Destroyed)
                    continue;
                MethodInfo method = pass == 1 ? mb.m_Methods.FixedUpdate : pass == 2 ? mb.m_Methods.Update : mb.m_Methods.LateUpdate;
                if (method != null)
                    Call(mb, method, null);
            }
        }

        // ---------------------------------------------------------------- reset

        internal static void Reset(IEnumerable<Object> registeredAssets)
        {
            s_PendingLevel = null;
            s_SuspendAwake = 0;
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    DestroyNow(go);
            }
            foreach (Object asset in registeredAssets)
                DestroyNow(asset);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroys.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_Levels.Clear();
            s_FrameSerial = 0;
        }
    }
}
