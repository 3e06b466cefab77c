// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity 4): off an Android device there is
// no Java VM, so every constructor throws and no Java call is ever made; callers fall back to their defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new Exception("AndroidJavaObject: not on an Android device (" + className + ")");
        }

        protected AndroidJavaObject() { }

        public void Call(string methodName, params object[] args) { throw NotOnDevice(); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw NotOnDevice(); }
        public void CallStatic(string methodName, params object[] args) { throw NotOnDevice(); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw NotOnDevice(); }
        public FieldType Get<FieldType>(string fieldName) { throw NotOnDevice(); }
        public void Set<FieldType>(string fieldName, FieldType val) { throw NotOnDevice(); }
        public FieldType GetStatic<FieldType>(string fieldName) { throw NotOnDevice(); }
        public void SetStatic<FieldType>(string fieldName, FieldType val) { throw NotOnDevice(); }

        public void Dispose() { }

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
