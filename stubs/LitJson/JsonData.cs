// Stand-in for LitJson's JsonData: a JSON value (object, array, string, number or boolean) built
// by the game to write request parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;

namespace LitJson
{
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    public class JsonData
    {
        private JsonType type;
        private object value;
        private List<JsonData> list;
        private OrderedDictionary<string, JsonData> members;

        public JsonData()
        {
        }

        public JsonData(bool boolean) { Set(JsonType.Boolean, boolean); }

        public JsonData(int number) { Set(JsonType.Int, number); }

        public JsonData(long number) { Set(JsonType.Long, number); }

        public JsonData(double number) { Set(JsonType.Double, number); }

        public JsonData(string str) { Set(JsonType.String, str); }

        /// <summary>
        /// This stub also accepts a float and a JsonData, and a JsonData argument shares its value
        /// and collections with the new instance. LitJson's constructor takes only bool, int, long,
        /// double and string, and throws ArgumentException for anything else.
        /// </summary>
        public JsonData(object obj)
        {
            if (obj is JsonData) SetFrom((JsonData)obj);
            else if (obj is bool) Set(JsonType.Boolean, obj);
            else if (obj is int) Set(JsonType.Int, obj);
            else if (obj is long) Set(JsonType.Long, obj);
            else if (obj is double || obj is float) Set(JsonType.Double, Convert.ToDouble(obj, CultureInfo.InvariantCulture));
            else if (obj is string) Set(JsonType.String, obj);
            else throw new ArgumentException("Unable to wrap the given object with JsonData");
        }

        public static implicit operator JsonData(bool data) { return new JsonData(data); }

        public static implicit operator JsonData(int data) { return new JsonData(data); }

        public static implicit operator JsonData(long data) { return new JsonData(data); }

        public static implicit operator JsonData(double data) { return new JsonData(data); }

        public static implicit operator JsonData(string data) { return new JsonData(data); }

        public static explicit operator bool(JsonData data) { return (bool)data.Primitive(JsonType.Boolean); }

        public static explicit operator int(JsonData data) { return (int)data.Primitive(JsonType.Int); }

        public static explicit operator long(JsonData data) { return Convert.ToInt64(data.Primitive(JsonType.Int, JsonType.Long)); }

        public static explicit operator double(JsonData data) { return (double)data.Primitive(JsonType.Double); }

        public static explicit operator string(JsonData data) { return (string)data.Primitive(JsonType.String); }

        public bool IsArray { get { return type == JsonType.Array; } }

        public bool IsObject { get { return type == JsonType.Object; } }

        public bool IsString { get { return type == JsonType.String; } }

        public bool IsInt { get { return type == JsonType.Int; } }

        public bool IsLong { get { return type == JsonType.Long; } }

        public bool IsDouble { get { return type == JsonType.Double; } }

        public bool IsBoolean { get { return type == JsonType.Boolean; } }

        public int Count
        {
            get
            {
                if (type == JsonType.Array) return list.Count;
                if (type == JsonType.Object) return members.Count;
                throw new InvalidOperationException("Instance of JsonData is not a list or a dictionary");
            }
        }

        public ICollection<string> Keys
        {
            get { return AsObject().Keys; }
        }

        public JsonData this[string propName]
        {
            get { return AsObject()[propName]; }
            set { AsObject()[propName] = value; }
        }

        public JsonData this[int index]
        {
            get
            {
                if (type == JsonType.Object) return members.GetAt(index).Value;
                return AsArray()[index];
            }
            set
            {
                if (type == JsonType.Object) members.SetAt(index, value);
                else AsArray()[index] = value;
            }
        }

        public int Add(object value)
        {
            List<JsonData> array = AsArray();
            array.Add(value as JsonData ?? (value == null ? null : new JsonData(value)));
            return array.Count - 1;
        }

        public bool ContainsKey(string key)
        {
            return AsObject().ContainsKey(key);
        }

        public void Clear()
        {
            if (type == JsonType.Array) list.Clear();
            else if (type == JsonType.Object) members.Clear();
        }

        public JsonType GetJsonType()
        {
            return type;
        }

        public void SetJsonType(JsonType type)
        {
            if (this.type == type)
            {
                return;
            }
            value = null;
            list = null;
            members = null;
            switch (type)
            {
                case JsonType.Object: members = new OrderedDictionary<string, JsonData>(); break;
                case JsonType.Array: list = new List<JsonData>(); break;
                case JsonType.String: value = string.Empty; break;
                case JsonType.Int: value = 0; break;
                case JsonType.Long: value = 0L; break;
                case JsonType.Double: value = 0.0; break;
                case JsonType.Boolean: value = false; break;
            }
            this.type = type;
        }

        public string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Here objects, arrays and an untyped value give their JSON text, and numbers use the
        /// invariant culture. LitJson's ToString gives fixed labels for objects, arrays and
        /// uninitialized values, and formats numbers with the current culture.
        /// </summary>
        public override string ToString()
        {
            switch (type)
            {
                case JsonType.Object:
                case JsonType.Array:
                case JsonType.None:
                    return ToJson();
                case JsonType.Double:
                    return ((double)value).ToString(CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private void Write(StringBuilder sb)
        {
            switch (type)
            {
                case JsonType.Object:
                    sb.Append('{');
                    bool first = true;
                    foreach (KeyValuePair<string, JsonData> member in members)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        sb.Append(JsonConvert.ToString(member.Key)).Append(':');
                        WriteValue(sb, member.Value);
                    }
                    sb.Append('}');
                    break;
                case JsonType.Array:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        WriteValue(sb, list[i]);
                    }
                    sb.Append(']');
                    break;
                case JsonType.String: sb.Append(JsonConvert.ToString((string)value)); break;
                case JsonType.Int: sb.Append(((int)value).ToString(CultureInfo.InvariantCulture)); break;
                case JsonType.Long: sb.Append(((long)value).ToString(CultureInfo.InvariantCulture)); break;
                case JsonType.Double: sb.Append(JsonConvert.ToString((double)value)); break;
                case JsonType.Boolean: sb.Append((bool)value ? "true" : "false"); break;
            }
        }

        private static void WriteValue(StringBuilder sb, JsonData data)
        {
            if (data == null) sb.Append("null");
            else data.Write(sb);
        }

        private void Set(JsonType type, object value)
        {
            this.type = type;
            this.value = value;
        }

        private void SetFrom(JsonData other)
        {
            type = other.type;
            value = other.value;
            list = other.list;
            members = other.members;
        }

        private object Primitive(params JsonType[] types)
        {
            if (Array.IndexOf(types, type) < 0)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a " + types[0]);
            }
            return value;
        }

        private OrderedDictionary<string, JsonData> AsObject()
        {
            if (type == JsonType.None) SetJsonType(JsonType.Object);
            if (type != JsonType.Object) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            return members;
        }

        private List<JsonData> AsArray()
        {
            if (type == JsonType.None) SetJsonType(JsonType.Array);
            if (type != JsonType.Array) throw new InvalidOperationException("Instance of JsonData is not a list");
            return list;
        }
    }
}
