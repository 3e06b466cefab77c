// Stand-in for UnityEngine.Time (Unity 4): a deterministic clock advanced by UnityHost.RunFrames.
// deltaTime is the frame's delta (capped by maximumDeltaTime) times timeScale; inside FixedUpdate, time and
// deltaTime give the fixed step's values, as in Unity.
using System;

namespace UnityEngine
{
    public sealed class Time
    {
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static double s_RealTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        static float s_FixedDeltaTime = 0.02f;
        static float s_MaximumDeltaTime = 1f / 3f;
        static float s_TimeScale = 1f;

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_RealTime = 0.0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_FixedDeltaTime = 0.02f;
            s_MaximumDeltaTime = 1f / 3f;
            s_TimeScale = 1f;
        }

        internal static void BeginFrame(float unscaledDelta)
        {
            s_UnscaledDeltaTime = unscaledDelta;
            s_RealTime += unscaledDelta;
            s_DeltaTime = Math.Min(unscaledDelta, s_MaximumDeltaTime) * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static double timeAsDouble { get { return s_InFixedStep ? s_FixedTime : s_Time; } }

        public static float time { get { return (float)timeAsDouble; } }

        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float maximumDeltaTime
        {
            get { return s_MaximumDeltaTime; }
            set { s_MaximumDeltaTime = Math.Max(value, 0.0001f); }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(value, 0f); }
        }

        /// <summary>
        /// This only advances by the frame deltas the host passes to BeginFrame, while Unity's
        /// value follows the real wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_RealTime; } }

        public static int frameCount { get { return s_FrameCount; } }
    }
}
