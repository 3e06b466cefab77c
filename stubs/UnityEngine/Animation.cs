// Stand-in for UnityEngine.Animation, AnimationState and AnimationClip (Unity 4, legacy animation):
// inert playback. Nothing ever plays (isPlaying false), states last 0 s; the states are the clips added
// with AddClip, and the indexer answers a state for any name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public string name { get; set; }
        public float length { get { return 0f; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        AnimationState[] m_States = new AnimationState[0];

        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return false; } }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States)
                    if (s.name == name) return s;
                return new AnimationState { name = name };
            }
        }

        public bool IsPlaying(string name) { return false; }

        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Blend(string animation, float targetWeight) { }
        public void Stop() { }
        public void Stop(string name) { }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            var states = new List<AnimationState>(m_States);
            states.Add(new AnimationState { name = newName });
            m_States = states.ToArray();
        }

        public void RemoveClip(string clipName) { m_States = Array.FindAll(m_States, s => s.name != clipName); }

        public IEnumerator GetEnumerator() { return ((AnimationState[])m_States.Clone()).GetEnumerator(); }
    }
}
