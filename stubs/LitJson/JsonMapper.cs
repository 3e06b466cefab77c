// Stand-in for the LitJson fork the game uses: JsonMapper maps objects to JSON text and back by reflection over
// public instance fields and properties, honouring [JsonName] and [JsonIgnore]. Parsing is System.Text.Json's.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        private const int MaxDepth = 100;

        /// <summary>
        /// This parser rejects single-quoted strings, which LitJson's own reader accepts by
        /// default.
        /// </summary>
        private static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
            MaxDepth = MaxDepth
        };

        private class MemberMap
        {
            public string Name;
            public Type Type;
            public FieldInfo Field;
            public PropertyInfo Property;
            public bool CanRead;
            public bool CanWrite;

            public object GetValue(object obj)
            {
                return Field != null ? Field.GetValue(obj) : Property.GetValue(obj, null);
            }

            public void SetValue(object obj, object value)
            {
                if (Field != null)
                {
                    Field.SetValue(obj, value);
                }
                else
                {
                    Property.SetValue(obj, value, null);
                }
            }
        }

        private class TypeMap
        {
            public readonly List<MemberMap> Members = new List<MemberMap>();
            public readonly Dictionary<string, MemberMap> ByName = new Dictionary<string, MemberMap>();
        }

        private static readonly ConcurrentDictionary<Type, TypeMap> typeMaps = new ConcurrentDictionary<Type, TypeMap>();

        public static string ToJson(object obj)
        {
            StringBuilder sb = new StringBuilder();
            WriteValue(sb, obj, 0);
            return sb.ToString();
        }

        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = Parse(json))
            {
                return ToJsonData(doc.RootElement);
            }
        }

        public static T ToObject<T>(string json)
        {
            // Like LitJson, text with no JSON token in it reads as nothing.
            if (json != null && json.Trim().Length == 0)
            {
                return default(T);
            }
            using (JsonDocument doc = Parse(json))
            {
                object value = ReadValue(typeof(T), doc.RootElement);
                // A JSON null read into a non-nullable value type T gives default(T) here; LitJson
                // throws JsonException for that.
                return value == null ? default(T) : (T)value;
            }
        }

        private static JsonDocument Parse(string json)
        {
            if (json == null)
            {
                throw new ArgumentNullException("json");
            }
            try
            {
                return JsonDocument.Parse(json, ParseOptions);
            }
            catch (System.Text.Json.JsonException e)
            {
                throw new JsonException("Invalid JSON text: " + e.Message, e);
            }
        }

        private static TypeMap GetTypeMap(Type type)
        {
            return typeMaps.GetOrAdd(type, t =>
            {
                TypeMap map = new TypeMap();
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    AddMember(map, p, p.PropertyType, null, p, p.CanRead, p.CanWrite);
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    AddMember(map, f, f.FieldType, f, null, true, true);
                }
                return map;
            });
        }

        private static void AddMember(TypeMap map, MemberInfo info, Type type, FieldInfo field, PropertyInfo property, bool canRead, bool canWrite)
        {
            if (info.IsDefined(typeof(JsonIgnoreAttribute), true))
            {
                return;
            }
            JsonNameAttribute nameAttr = (JsonNameAttribute)Attribute.GetCustomAttribute(info, typeof(JsonNameAttribute), true);
            MemberMap member = new MemberMap
            {
                Name = nameAttr != null ? nameAttr.Name : info.Name,
                Type = type,
                Field = field,
                Property = property,
                CanRead = canRead,
                CanWrite = canWrite
            };
            // A member hidden by one of the same name in a subclass is listed once, the most derived first.
            if (map.ByName.ContainsKey(member.Name))
            {
                return;
            }
            map.ByName[member.Name] = member;
            map.Members.Add(member);
        }

        // ---------------------------------------------------------------- writing

        private static void WriteValue(StringBuilder sb, object obj, int depth)
        {
            if (depth > MaxDepth)
            {
                throw new JsonException("Max allowed object depth reached while trying to export from type " + obj.GetType());
            }
            if (obj == null)
            {
                sb.Append("null");
                return;
            }
            if (obj is JsonData)
            {
                ((JsonData)obj).WriteTo(sb);
                return;
            }
            if (obj is string)
            {
                WriteString(sb, (string)obj);
                return;
            }
            if (obj is bool)
            {
                sb.Append((bool)obj ? "true" : "false");
                return;
            }
            if (obj is double)
            {
                WriteDouble(sb, (double)obj);
                return;
            }
            if (obj is float)
            {
                // Through the float's shortest text, so 0.1f is written as 0.1 and reads back as the same float.
                WriteDouble(sb, double.Parse(((float)obj).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                return;
            }
            if (obj is decimal)
            {
                sb.Append(((decimal)obj).ToString(CultureInfo.InvariantCulture));
                return;
            }
            if (obj is char)
            {
                WriteString(sb, obj.ToString());
                return;
            }
            if (obj is DateTime)
            {
                WriteString(sb, ((DateTime)obj).ToString(DateTimeFormatInfo.InvariantInfo));
                return;
            }
            Type type = obj.GetType();
            if (type.IsEnum)
            {
                sb.Append(Convert.ToString(Convert.ChangeType(obj, Enum.GetUnderlyingType(type)), CultureInfo.InvariantCulture));
                return;
            }
            if (IsInteger(type))
            {
                sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture));
                return;
            }
            if (obj is IDictionary)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)obj)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    WriteString(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    sb.Append(':');
                    WriteValue(sb, entry.Value, depth + 1);
                }
                sb.Append('}');
                return;
            }
            if (obj is IList)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IList)obj)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    WriteValue(sb, item, depth + 1);
                }
                sb.Append(']');
                return;
            }

            TypeMap map = GetTypeMap(type);
            sb.Append('{');
            bool firstMember = true;
            foreach (MemberMap member in map.Members)
            {
                if (!member.CanRead)
                {
                    continue;
                }
                if (!firstMember)
                {
                    sb.Append(',');
                }
                firstMember = false;
                WriteString(sb, member.Name);
                sb.Append(':');
                WriteValue(sb, member.GetValue(obj), depth + 1);
            }
            sb.Append('}');
        }

        // Strings are written as LitJson does: printable ASCII as is, everything else escaped (\uXXXX).
        internal static void WriteString(StringBuilder sb, string str)
        {
            if (str == null)
            {
                sb.Append("null");
                return;
            }
            sb.Append('"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 32 || c > 126)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        // A whole double keeps a ".0" so it reads back as a double.
        internal static void WriteDouble(StringBuilder sb, double number)
        {
            string str = number.ToString("R", CultureInfo.InvariantCulture);
            sb.Append(str);
            if (str.IndexOf('.') < 0 && str.IndexOf('E') < 0 && !double.IsNaN(number) && !double.IsInfinity(number))
            {
                sb.Append(".0");
            }
        }

        // ---------------------------------------------------------------- reading

        private static JsonData ToJsonData(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData obj = new JsonData();
                    obj.EnsureObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        obj[p.Name] = ToJsonData(p.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JsonData arr = new JsonData();
                    arr.EnsureArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        arr.Add(ToJsonData(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JsonData(e.GetString());
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (e.TryGetInt32(out i))
                    {
                        return new JsonData(i);
                    }
                    if (e.TryGetInt64(out l))
                    {
                        return new JsonData(l);
                    }
                    return new JsonData(e.GetDouble());
                case JsonValueKind.True:
                    return new JsonData(true);
                case JsonValueKind.False:
                    return new JsonData(false);
                default:
                    return null;
            }
        }

        private static object ReadValue(Type type, JsonElement e)
        {
            if (type == typeof(JsonData) || type == typeof(object))
            {
                return ToJsonData(e);
            }
            if (e.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                type = underlying;
            }

            if (type == typeof(string))
            {
                if (e.ValueKind == JsonValueKind.String)
                {
                    return e.GetString();
                }
                if (e.ValueKind == JsonValueKind.Number)
                {
                    // A JSON number read into a string gives its raw text here, for example 12.50
                    // becomes "12.50"; LitJson has no number-to-string conversion and throws
                    // JsonException.
                    return e.GetRawText();
                }
                throw CannotAssign(e, type);
            }
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.Number)
                {
                    return Enum.ToObject(type, ConvertNumber(e.GetRawText(), typeof(long)));
                }
                // Enums also read from strings here, either as a number or as a name matched
                // without regard to case; LitJson hands the JSON value to Enum.ToObject, so a
                // string there throws.
                if (e.ValueKind == JsonValueKind.String)
                {
                    string s = e.GetString().Trim();
                    long n;
                    if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                    {
                        return Enum.ToObject(type, n);
                    }
                    return Enum.Parse(type, s, true);
                }
                throw CannotAssign(e, type);
            }
            // Booleans also read from numbers (nonzero is true) and from strings here; LitJson
            // accepts only true and false for a bool and throws JsonException for anything else.
            if (type == typeof(bool))
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.True:
                        return true;
                    case JsonValueKind.False:
                        return false;
                    case JsonValueKind.Number:
                        return (double)ConvertNumber(e.GetRawText(), typeof(double)) != 0;
                    case JsonValueKind.String:
                        string s = e.GetString().Trim();
                        bool b;
                        if (bool.TryParse(s, out b))
                        {
                            return b;
                        }
                        if (s == "1" || s == "0")
                        {
                            return s == "1";
                        }
                        break;
                }
                throw CannotAssign(e, type);
            }
            if (IsInteger(type) || type == typeof(float) || type == typeof(double) || type == typeof(decimal))
            {
                if (e.ValueKind == JsonValueKind.Number)
                {
                    return ConvertNumber(e.GetRawText(), type);
                }
                // Numeric members also read from JSON strings here, for example "42" into an int;
                // LitJson throws JsonException for a string there.
                if (e.ValueKind == JsonValueKind.String)
                {
                    return ConvertNumber(e.GetString(), type);
                }
                throw CannotAssign(e, type);
            }
            if (type == typeof(char))
            {
                if (e.ValueKind == JsonValueKind.String && e.GetString().Length == 1)
                {
                    return e.GetString()[0];
                }
                throw CannotAssign(e, type);
            }
            if (type == typeof(DateTime))
            {
                if (e.ValueKind == JsonValueKind.String)
                {
                    return DateTime.Parse(e.GetString(), DateTimeFormatInfo.InvariantInfo);
                }
                throw CannotAssign(e, type);
            }
            if (type.IsArray)
            {
                if (e.ValueKind != JsonValueKind.Array)
                {
                    throw CannotAssign(e, type);
                }
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, e.GetArrayLength());
                int index = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    array.SetValue(ReadElement(elementType, item), index++);
                }
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                if (e.ValueKind != JsonValueKind.Array)
                {
                    throw CannotAssign(e, type);
                }
                IList list = (IList)Activator.CreateInstance(type, true);
                Type elementType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(ReadElement(elementType, item));
                }
                return list;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                if (e.ValueKind != JsonValueKind.Object)
                {
                    throw CannotAssign(e, type);
                }
                IDictionary dict = (IDictionary)Activator.CreateInstance(type, true);
                Type[] args = type.IsGenericType ? type.GetGenericArguments() : new Type[] { typeof(string), typeof(object) };
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    object key = args[0] == typeof(string) ? p.Name
                        : args[0].IsEnum ? Enum.Parse(args[0], p.Name, true)
                        : Convert.ChangeType(p.Name, args[0], CultureInfo.InvariantCulture);
                    dict[key] = ReadElement(args[1], p.Value);
                }
                return dict;
            }

            if (e.ValueKind != JsonValueKind.Object)
            {
                throw CannotAssign(e, type);
            }
            object instance = Activator.CreateInstance(type, true);
            TypeMap map = GetTypeMap(type);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                MemberMap member;
                // Keys with no member, and members that cannot be written, are skipped.
                if (!map.ByName.TryGetValue(p.Name, out member) || !member.CanWrite)
                {
                    continue;
                }
                object value = ReadValue(member.Type, p.Value);
                // A null for a plain value type leaves the member's default as constructed.
                if (value == null && member.Type.IsValueType && Nullable.GetUnderlyingType(member.Type) == null)
                {
                    continue;
                }
                member.SetValue(instance, value);
            }
            return instance;
        }

        private static object ReadElement(Type elementType, JsonElement e)
        {
            object value = ReadValue(elementType, e);
            // A null item in an array or list of a non-nullable value type becomes that type's
            // default here, for example 0 for int, where LitJson throws JsonException.
            if (value == null && elementType.IsValueType && Nullable.GetUnderlyingType(elementType) == null)
            {
                return Activator.CreateInstance(elementType);
            }
            return value;
        }

        // Numbers may arrive as another numeric kind or as a string: the text is converted to the member's type.
        private static object ConvertNumber(string text, Type type)
        {
            text = text.Trim();
            try
            {
                if (IsInteger(type))
                {
                    long l;
                    if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    {
                        return Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                    }
                    ulong ul;
                    if (ulong.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ul))
                    {
                        return Convert.ChangeType(ul, type, CultureInfo.InvariantCulture);
                    }
                    return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
                }
                if (type == typeof(decimal))
                {
                    return decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                if (ex is FormatException || ex is OverflowException)
                {
                    throw new JsonException(string.Format("Can't assign value '{0}' to type {1}", text, type), ex);
                }
                throw;
            }
        }

        private static bool IsInteger(Type type)
        {
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
                || type == typeof(sbyte) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong);
        }

        private static JsonException CannotAssign(JsonElement e, Type type)
        {
            return new JsonException(string.Format("Can't assign value '{0}' (type {1}) to type {2}", e.GetRawText(), e.ValueKind, type));
        }
    }
}
