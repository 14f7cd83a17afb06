// Replacement for the LitJson library (JsonData, JsonMapper): the part the game's scripts use,
// handing the parsing and writing on to Newtonsoft.Json. LitJson's meanings are kept: a missing
// key or a JSON null reads as null, ToString() of a string is the raw string and of a number its
// text, an explicit cast needs a node of that kind, and numbers read as int when they fit.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonData
    {
        JToken token;

        public JsonData()
        {
        }

        internal JsonData(JToken token)
        {
            this.token = token;
        }

        public int Count
        {
            get
            {
                if (token is JObject o) return o.Count;
                if (token is JArray a) return a.Count;
                throw new InvalidOperationException("Instance of JsonData is not a list or a dictionary");
            }
        }

        public JsonData this[string key]
        {
            get
            {
                Object.TryGetValue(key, out JToken child);
                return Wrap(child);
            }
            set { Object[key] = Unwrap(value); }
        }

        /// <summary>
        /// Only reading by index is offered here; LitJson's JsonData also has a setter for
        /// this[int].
        /// </summary>
        public JsonData this[int index]
        {
            get
            {
                if (token is JArray a) return Wrap(a[index]);
                throw new InvalidOperationException("Instance of JsonData is not a list");
            }
        }

        JObject Object
        {
            get
            {
                if (token == null) token = new JObject();
                if (token is JObject o) return o;
                throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            }
        }

        static JsonData Wrap(JToken t) => t == null || t.Type == JTokenType.Null ? null : new JsonData(t);

        static JToken Unwrap(JsonData d) => d?.token ?? JValue.CreateNull();

        public string ToJson()
        {
            return token == null ? "" : token.ToString(Formatting.None);
        }

        public override string ToString()
        {
            if (token is JValue v)
            {
                switch (v.Type)
                {
                    case JTokenType.String: return (string)v.Value;
                    case JTokenType.Integer: return Convert.ToInt64(v.Value).ToString(CultureInfo.InvariantCulture);
                    case JTokenType.Float: return Convert.ToDouble(v.Value).ToString(CultureInfo.InvariantCulture);
                    case JTokenType.Boolean: return ((bool)v.Value).ToString();
                }
            }
            return ToJson();
        }

        public static implicit operator JsonData(bool data) => new JsonData(new JValue(data));
        public static implicit operator JsonData(int data) => new JsonData(new JValue((long)data));
        public static implicit operator JsonData(long data) => new JsonData(new JValue(data));
        public static implicit operator JsonData(double data) => new JsonData(new JValue(data));
        public static implicit operator JsonData(string data) => new JsonData(data == null ? JValue.CreateNull() : new JValue(data));

        public static explicit operator int(JsonData data)
        {
            if (data.token is JValue v && v.Type == JTokenType.Integer)
            {
                long l = Convert.ToInt64(v.Value);
                if (l >= int.MinValue && l <= int.MaxValue) return (int)l;
            }
            throw new InvalidCastException("Instance of JsonData doesn't hold an int");
        }

        internal static JsonData Parse(string json)
        {
            // Malformed input throws Newtonsoft's JsonReaderException here, where LitJson throws
            // its own JsonException.
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
            {
                return Wrap(JToken.ReadFrom(reader));
            }
        }
    }

    public static class JsonMapper
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public static JsonData ToObject(string json) => JsonData.Parse(json);

        public static T ToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
    }
}
