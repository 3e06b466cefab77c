// Stand-in for UnityEngine.MonoBehaviour (Unity 4): script components. The frame loop (EngineLoop) calls
// Awake/OnEnable/Start/Update/FixedUpdate/LateUpdate/OnDisable/OnDestroy by name; Invoke* and coroutines
// are run by the same loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_EnabledCalled;
        internal bool m_Started;
        internal EngineLoop.BehaviourMethods m_Methods;

        internal override void OnEnabledChanged()
        {
            EngineLoop.UpdateEnabledState(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineLoop.CallByName(this, methodName, value) as IEnumerator;
            if (routine == null)
                return null;
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, methodName, null, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutines(this, null, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutines(this, null, null, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopAllCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, 0f, false);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate, true);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
