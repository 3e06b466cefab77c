// Part of the Unity engine stand-in (no Unity counterpart): copies a component's serialized fields onto its
// clone for Object.Instantiate, the way Unity's serializer does. Copied: public and [SerializeField] fields
// (and those of the engine's own components), not [NonSerialized], static or readonly ones. Values: plain values
// and strings as they are; references to objects inside the cloned hierarchy point to their clones; arrays,
// List<T> and [Serializable] classes are copied anew; anything else keeps what the clone's constructor set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// CopyFields gets the source type's serialized fields, collected up the class chain stopping
    /// at the engine base classes and cached per type. It writes each value that TryCopyValue
    /// accepts onto the target. A rejected value, such as one nested seven levels deep or a
    /// multidimensional array, leaves the target's field as constructed.
    /// </summary>
    internal static class ObjectCloner
    {
        const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const int MaxDepth = 7;

        static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                object value;
                if (TryCopyValue(f.GetValue(source), map, 0, out value))
                    f.SetValue(target, value);
            }
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (s_FieldCache.TryGetValue(type, out result))
                return result;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                {
                    if (IsSerialized(f))
                        fields.Add(f);
                }
            }
            result = fields.ToArray();
            s_FieldCache[type] = result;
            return result;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            Type ft = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(ft))
                return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly)
                return !ft.IsInterface && !(ft.IsGenericType && !ft.IsValueType);
            if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                return true;
            // The backing field of a public auto-property holds public state too.
            if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && f.Name.StartsWith("<"))
            {
                string propertyName = f.Name.Substring(1, f.Name.IndexOf('>') - 1);
                PropertyInfo p = f.DeclaringType.GetProperty(propertyName, DeclaredInstance);
                // Unity's serializer skips auto-property backing fields, so a Unity clone gets
                // these values from its constructor, while here they are copied.
                return p != null && p.GetGetMethod(false) != null && p.GetSetMethod(false) != null;
            }
            return false;
        }

        static bool TryCopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // Unity gives a clone a new empty array, List or [Serializable] object where the
            // source field held null; here null stays null.
            if (value == null || value is string)
                return true;
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped))
                    result = mapped;
                return true;
            }
            Type type = value.GetType();
            if (type.IsValueType)
                return true;
            if (depth >= MaxDepth)
                return false;
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                    return false;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    if (TryCopyValue(array.GetValue(i), map, depth + 1, out element))
                        copy.SetValue(element, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Unity does not serialize lists of lists or arrays of arrays, but here nested
                // ones are copied as well.
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    list.Add(TryCopyValue(item, map, depth + 1, out element) ? element : null);
                }
                result = list;
                return true;
            }
            if (type.Assembly == typeof(Object).Assembly)
                return true; // engine value holders such as AnimationCurve are shared
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType
                && type.Assembly != typeof(object).Assembly && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                // The copy keeps the value's runtime type, while Unity stores a [Serializable]
                // class field as its declared type.
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                    copy = ctor.Invoke(null);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                    {
                        if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                            continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                            continue;
                        object fieldValue;
                        if (TryCopyValue(f.GetValue(value), map, depth + 1, out fieldValue))
                            f.SetValue(copy, fieldValue);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
