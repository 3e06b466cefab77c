// Stand-in for UnityEngine.Behaviour (Unity 4): the enabled flag; a MonoBehaviour gets OnEnable/OnDisable
// when it changes while its object is active.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                OnEnabledChanged();
            }
        }

        internal virtual void OnEnabledChanged() { }
    }
}
