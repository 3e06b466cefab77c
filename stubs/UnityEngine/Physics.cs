// Stand-in for UnityEngine.Physics (Unity 4): no rigid-body dynamics and no ray hits; after each FixedUpdate
// pass Step() raises OnTriggerEnter/Stay/Exit between overlapping colliders.
// Trigger rule used here: a pair of live, enabled colliders on active objects is tested when at least one is a
// trigger, their layers collide (see IgnoreLayerCollision) and their world AABBs overlap (touching faces do not
// count). No Rigidbody is required (the game moves its cars itself); as in Unity, two colliders of the same
// Rigidbody, or of the same GameObject, never trigger each other. Each side's message goes to its collider's
// GameObject and also to the GameObject of its attached Rigidbody when that is another object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        struct Pair
        {
            public Collider a;
            public Collider b;
        }

        static readonly List<Collider> s_Colliders = new List<Collider>();
        static readonly Dictionary<Collider, int> s_Ids = new Dictionary<Collider, int>(ReferenceEqualityComparer.Instance);
        static int s_NextId = 1;
        static Dictionary<long, Pair> s_Touching = new Dictionary<long, Pair>();
        static readonly bool[,] s_IgnoreLayers = new bool[32, 32];

        internal static void Register(Collider c)
        {
            if (s_Ids.ContainsKey(c)) return;
            s_Ids.Add(c, s_NextId++);
            s_Colliders.Add(c);
        }

        internal static void Unregister(Collider c)
        {
            if (s_Ids.Remove(c)) s_Colliders.Remove(c);
        }

        // Forget every collider and contact (UnityHost.Reset). The layer matrix is a project setting and stays.
        internal static void Reset()
        {
            s_Colliders.Clear();
            s_Ids.Clear();
            s_Touching = new Dictionary<long, Pair>();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
                throw new ArgumentException("layer numbers must be between 0 and 31");
            s_IgnoreLayers[layer1, layer2] = ignore;
            s_IgnoreLayers[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) return false;
            return s_IgnoreLayers[layer1, layer2];
        }

        static bool IsLive(Collider c)
        {
            if (c == null || !c.enabled) return false;
            GameObject go = c.gameObject;
            return go != null && go.activeInHierarchy;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            return aMin.x < bMax.x && aMax.x > bMin.x && aMin.y < bMax.y && aMax.y > bMin.y && aMin.z < bMax.z && aMax.z > bMin.z;
        }

        // One physics step: find the overlapping pairs, then send Enter for new pairs, Exit for pairs that ended
        // (including pairs whose collider was disabled, deactivated or destroyed) and Stay for continuing pairs.
        internal static void Step()
        {
            var live = new List<Collider>();
            var bounds = new List<Bounds>();
            var bodies = new List<Rigidbody>();
            foreach (Collider c in s_Colliders.ToArray())
            {
                if (!IsLive(c)) continue;
                live.Add(c);
                bounds.Add(c.bounds);
                bodies.Add(c.attachedRigidbody);
            }

            var now = new Dictionary<long, Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (!Overlap(bounds[i], bounds[j])) continue;
                    now[Key(a, b)] = new Pair { a = a, b = b };
                }
            }

            var enter = new List<Pair>();
            var stay = new List<Pair>();
            var exit = new List<Pair>();
            foreach (KeyValuePair<long, Pair> kv in now)
            {
                if (s_Touching.ContainsKey(kv.Key)) stay.Add(kv.Value);
                else enter.Add(kv.Value);
            }
            foreach (KeyValuePair<long, Pair> kv in s_Touching)
                if (!now.ContainsKey(kv.Key)) exit.Add(kv.Value);
            s_Touching = now;

            foreach (Pair p in enter) SendBoth(p, "OnTriggerEnter");
            foreach (Pair p in exit) SendBoth(p, "OnTriggerExit");
            foreach (Pair p in stay) SendBoth(p, "OnTriggerStay");
        }

        static long Key(Collider a, Collider b)
        {
            long ia = s_Ids[a], ib = s_Ids[b];
            if (ia > ib) { long t = ia; ia = ib; ib = t; }
            return (ia << 32) | ib;
        }

        static void SendBoth(Pair p, string message)
        {
            Send(p.a, p.b, message);
            Send(p.b, p.a, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            if (go == null) return;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (self == null) return;
            Rigidbody body = self.attachedRigidbody;
            if (body == null) return;
            GameObject bodyObject = body.gameObject;
            if (bodyObject != null && !ReferenceEquals(bodyObject, go))
                bodyObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        // Ray casts hit nothing in the stand-in.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
        public static bool Raycast(Ray ray, float distance) { return false; }
    }
}
