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
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, 0f, false);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate, true);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }
    }
}
