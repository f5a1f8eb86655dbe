// Stand-in for LitJson's JsonMapper and JsonException: maps JSON text to and from the game's model
// classes (public fields and properties named like the JSON keys), handing the work on to Newtonsoft.Json.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonException : ApplicationException
    {
        public JsonException()
        {
        }

        public JsonException(string message) : base(message)
        {
        }

        public JsonException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class JsonMapper
    {
        /// <summary>
        /// With this converter, strings, numbers and booleans are coerced into whatever primitive
        /// type the field has. LitJson's own mapper throws JsonException when a JSON value's type
        /// fits the field neither directly nor through a registered importer.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Converters = { new LenientPrimitiveConverter() },
            FloatParseHandling = FloatParseHandling.Double,
            DateParseHandling = DateParseHandling.None
        };

        public static string ToJson(object obj)
        {
            JsonData data = obj as JsonData;
            if (data != null)
            {
                return data.ToJson();
            }
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T ToObject<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                throw new JsonException(e.Message, e);
            }
        }

        public static JsonData ToObject(string json)
        {
            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(json));
                reader.DateParseHandling = DateParseHandling.None;
                return ToData(JToken.ReadFrom(reader));
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                throw new JsonException(e.Message, e);
            }
        }

        private static JsonData ToData(JToken token)
        {
            JsonData data = new JsonData();
            switch (token.Type)
            {
                case JTokenType.Object:
                    data.SetJsonType(JsonType.Object);
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        data[property.Name] = ToData(property.Value);
                    }
                    return data;
                case JTokenType.Array:
                    data.SetJsonType(JsonType.Array);
                    foreach (JToken item in (JArray)token)
                    {
                        data.Add(ToData(item));
                    }
                    return data;
                case JTokenType.Integer:
                    long number = token.Value<long>();
                    return number >= int.MinValue && number <= int.MaxValue ? new JsonData((int)number) : new JsonData(number);
                case JTokenType.Float:
                    return new JsonData(token.Value<double>());
                case JTokenType.Boolean:
                    return new JsonData(token.Value<bool>());
                case JTokenType.Null:
                    return null;
                default:
                    return new JsonData(token.ToString());
            }
        }
    }

    // Reads numbers, strings and booleans into whichever of int/long/float/double/bool/string the
    // model's field has; null and "" leave the default.
    internal class LenientPrimitiveConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            Type type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            return type == typeof(int) || type == typeof(long) || type == typeof(float) || type == typeof(double)
                || type == typeof(bool) || type == typeof(string);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Type nullable = Nullable.GetUnderlyingType(objectType);
            Type type = nullable ?? objectType;
            object value = reader.Value;
            if (reader.TokenType == JsonToken.StartObject || reader.TokenType == JsonToken.StartArray)
            {
                JToken token = JToken.Load(reader);
                if (type == typeof(string))
                {
                    return token.ToString(Formatting.None);
                }
                throw new JsonSerializationException("Cannot read " + token.Type + " into " + type.Name);
            }
            if (value == null || (type != typeof(string) && value is string && ((string)value).Trim().Length == 0))
            {
                return nullable != null || !type.IsValueType ? null : Activator.CreateInstance(type);
            }
            if (type == typeof(string))
            {
                if (value is bool)
                {
                    return (bool)value ? "true" : "false";
                }
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                if (value is string)
                {
                    string text = ((string)value).Trim();
                    double flag;
                    if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out flag))
                    {
                        return flag != 0;
                    }
                    return bool.Parse(text);
                }
                return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }
            if (value is string)
            {
                value = double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                value = (bool)value ? 1 : 0;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
