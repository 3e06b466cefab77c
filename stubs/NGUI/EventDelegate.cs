// Stand-in for NGUI 3's EventDelegate: a callback kept in a list (tween finished, toggle or slider
// changed, button clicked), given either as a delegate or as a MonoBehaviour and a method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // Target and method name are kept with the object (a clone calls the method by name on its
    // own copy of the target); the delegate itself is not.
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    /// <summary>
    /// A delegate on an object that is gone, or a target without a method name, is not valid.
    /// </summary>
    public bool isValid
    {
        get
        {
            if (mCallback != null)
            {
                UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
                return ReferenceEquals(owner, null) || owner != null;
            }
            return mTarget != null && !string.IsNullOrEmpty(mMethodName);
        }
    }

    public void Set(Callback call)
    {
        mCallback = call;
        if (call != null)
        {
            mTarget = call.Target as MonoBehaviour;
            mMethodName = call.Method.Name;
        }
        else
        {
            mTarget = null;
            mMethodName = null;
        }
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>Calls the delegate, or the named method without parameters on the target.</summary>
    public bool Execute()
    {
        if (!isValid)
        {
            return false;
        }
        if (mCallback == null)
        {
            MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
            if (method == null)
            {
                Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
                return false;
            }
            mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
        }
        mCallback();
        return true;
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method != null && method.ReturnType == typeof(void))
            {
                return method;
            }
        }
        return null;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is Callback)
        {
            Callback callback = (Callback)obj;
            if (callback.Equals(mCallback))
            {
                return true;
            }
            return mTarget != null && ReferenceEquals(mTarget, callback.Target) && mMethodName == callback.Method.Name;
        }
        EventDelegate other = obj as EventDelegate;
        if (other != null)
        {
            return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName &&
                   (mTarget != null || Equals(mCallback, other.mCallback));
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName == null ? 0 : mMethodName.GetHashCode();
    }

    public override string ToString()
    {
        return mTarget != null ? mTarget.GetType() + "/" + mMethodName : (mMethodName ?? "[delegate]");
    }

    /// <summary>
    /// Runs every valid delegate of the list in order. A delegate may add to or remove from the
    /// list while it runs; an exception is logged and the rest still run.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            // When the delegate removed itself, the same index now holds the next one.
            if (i < list.Count && list[i] != del)
            {
                continue;
            }
            ++i;
        }
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list != null)
        {
            list.Clear();
            list.Add(del);
        }
    }

    /// <summary>Adds the callback unless an equal one is already there.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            EventDelegate del = list[i];
            if (del != null && del.Equals(callback))
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                EventDelegate del = list[i];
                if (del != null && del.Equals(ev))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
        }
        return false;
    }
}
