// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip and WrapMode (Unity 4, legacy animation):
// inert playback. Nothing ever plays (isPlaying false), clips last 0 s; the states are the clips added
// with AddClip, and the indexer answers a state for any name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public class AnimationClip : Object
    {
        public float length { get { return 0f; } }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return 0f; } }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        AnimationState[] m_States = new AnimationState[0];

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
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
        public bool Play(PlayMode mode) { return true; }
        public bool Play(string animation) { return true; }
        public bool Play(string animation, PlayMode mode) { return true; }
        public void CrossFade(string animation) { }
        public void CrossFade(string animation, float fadeLength) { }
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Blend(string animation, float targetWeight, float fadeLength) { }
        public void Stop() { }
        public void Stop(string name) { }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            var states = new List<AnimationState>(m_States);
            states.Add(new AnimationState { name = newName, clip = clip });
            m_States = states.ToArray();
        }

        public void RemoveClip(string clipName) { m_States = Array.FindAll(m_States, s => s.name != clipName); }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name) return s.clip;
            return null;
        }

        public int GetClipCount() { return m_States.Length; }

        public IEnumerator GetEnumerator() { return ((AnimationState[])m_States.Clone()).GetEnumerator(); }
    }
}
