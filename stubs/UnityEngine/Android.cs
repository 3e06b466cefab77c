// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity 4): off an Android device there is
// no Java VM, so every constructor throws and no Java call is ever made; callers fall back to their defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected AndroidJavaObject() { }

        public void CallStatic(string methodName, params object[] args) { throw NotOnDevice(); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw NotOnDevice(); }

        static Exception NotOnDevice() { return new Exception("AndroidJavaObject: not on an Android device"); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new Exception("AndroidJavaClass: not on an Android device (" + className + ")");
        }
    }
}
