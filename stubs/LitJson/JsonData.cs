// Stand-in for the LitJson fork the game uses: JsonData, one JSON value (object, array, string, int, long, double,
// boolean) that can be read by key, built up by assigning keys, and written back with ToJson.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LitJson
{
    public class JsonData
    {
        private enum Kind { None, Object, Array, String, Int, Long, Double, Boolean }

        private Kind kind;
        private string stringValue;
        private long longValue;
        private double doubleValue;
        private bool boolValue;
        private OrderedDictionary<string, JsonData> objectValue;
        private List<JsonData> arrayValue;

        public JsonData()
        {
        }

        public JsonData(bool boolean)
        {
            kind = Kind.Boolean;
            boolValue = boolean;
        }

        public JsonData(int number)
        {
            kind = Kind.Int;
            longValue = number;
        }

        public JsonData(long number)
        {
            kind = Kind.Long;
            longValue = number;
        }

        public JsonData(double number)
        {
            kind = Kind.Double;
            doubleValue = number;
        }

        public JsonData(string str)
        {
            kind = Kind.String;
            stringValue = str;
        }

        public bool IsObject { get { return kind == Kind.Object; } }

        public ICollection<string> Keys
        {
            get
            {
                EnsureObject();
                return objectValue.Keys;
            }
        }

        public JsonData this[string prop_name]
        {
            get
            {
                EnsureObject();
                return objectValue[prop_name];
            }
            set
            {
                EnsureObject();
                objectValue[prop_name] = value;
            }
        }

        public int Add(JsonData value)
        {
            EnsureArray();
            arrayValue.Add(value);
            return arrayValue.Count - 1;
        }

        internal void EnsureObject()
        {
            if (kind == Kind.None)
            {
                kind = Kind.Object;
                objectValue = new OrderedDictionary<string, JsonData>();
            }
            if (kind != Kind.Object)
            {
                throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            }
        }

        internal void EnsureArray()
        {
            if (kind == Kind.None)
            {
                kind = Kind.Array;
                arrayValue = new List<JsonData>();
            }
            if (kind != Kind.Array)
            {
                throw new InvalidOperationException("Instance of JsonData is not a list");
            }
        }

        /// <summary>
        /// Only int and string convert to JsonData implicitly in this stub; LitJson also has
        /// implicit conversions from bool, double and long.
        /// </summary>
        public static implicit operator JsonData(int data) { return new JsonData(data); }
        public static implicit operator JsonData(string data) { return new JsonData(data); }

        /// <summary>
        /// This stub casts out only to bool and int, where LitJson also has explicit casts to
        /// double, long and string; a null JsonData throws InvalidCastException here, where LitJson
        /// throws NullReferenceException.
        /// </summary>
        public static explicit operator bool(JsonData data)
        {
            if (data == null || data.kind != Kind.Boolean)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a boolean");
            }
            return data.boolValue;
        }

        /// <summary>
        /// Here a Long kind whose value fits an int also casts, and null throws
        /// InvalidCastException; in LitJson only the Int kind casts, and null throws
        /// NullReferenceException.
        /// </summary>
        public static explicit operator int(JsonData data)
        {
            if (data == null || (data.kind != Kind.Int && data.kind != Kind.Long)
                || data.longValue < int.MinValue || data.longValue > int.MaxValue)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold an int");
            }
            return (int)data.longValue;
        }

        public string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal void WriteTo(StringBuilder sb)
        {
            switch (kind)
            {
                case Kind.Object:
                    sb.Append('{');
                    bool first = true;
                    foreach (KeyValuePair<string, JsonData> pair in objectValue)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }
                        first = false;
                        JsonMapper.WriteString(sb, pair.Key);
                        sb.Append(':');
                        WriteChild(sb, pair.Value);
                    }
                    sb.Append('}');
                    break;
                case Kind.Array:
                    sb.Append('[');
                    for (int i = 0; i < arrayValue.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        WriteChild(sb, arrayValue[i]);
                    }
                    sb.Append(']');
                    break;
                case Kind.String:
                    JsonMapper.WriteString(sb, stringValue);
                    break;
                case Kind.Int:
                case Kind.Long:
                    sb.Append(longValue.ToString(CultureInfo.InvariantCulture));
                    break;
                case Kind.Double:
                    JsonMapper.WriteDouble(sb, doubleValue);
                    break;
                case Kind.Boolean:
                    sb.Append(boolValue ? "true" : "false");
                    break;
                default:
                    sb.Append("null");
                    break;
            }
        }

        private static void WriteChild(StringBuilder sb, JsonData child)
        {
            if (child == null)
            {
                sb.Append("null");
            }
            else
            {
                child.WriteTo(sb);
            }
        }

        public override string ToString()
        {
            switch (kind)
            {
                case Kind.Object:
                    return "JsonData object";
                case Kind.Array:
                    return "JsonData array";
                case Kind.String:
                    return stringValue;
                case Kind.Int:
                case Kind.Long:
                    return longValue.ToString(CultureInfo.InvariantCulture);
                case Kind.Double:
                    return doubleValue.ToString(CultureInfo.InvariantCulture);
                case Kind.Boolean:
                    return boolValue.ToString();
                default:
                    return "Uninitialized JsonData";
            }
        }
    }
}
