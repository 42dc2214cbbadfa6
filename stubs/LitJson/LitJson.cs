// Stand-in for LitJson (JsonMapper, JsonData), written for this project from its callers; parsing and writing hand on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonData
    {
        internal readonly JToken t;
        internal JsonData(JToken t) { this.t = t; }
        internal static JsonData Wrap(JToken t) { return t == null || t.Type == JTokenType.Null ? null : new JsonData(t); }

        public ICollection<string> Keys { get { return ((JObject)t).Properties().Select(p => p.Name).ToList(); } }
        public int Count { get { return ((JContainer)t).Count; } }
        public JsonData this[string key] { get { JToken c; if (!((JObject)t).TryGetValue(key, out c)) throw new KeyNotFoundException(key); return Wrap(c); } }
        public JsonData this[int index] { get { return Wrap(((JArray)t)[index]); } }

        /// <summary>
        /// Uses Newtonsoft's int conversion, which also converts a JSON string or a fractional
        /// number; LitJson's own operator throws InvalidCastException unless the value is an int.
        /// </summary>
        public static explicit operator int(JsonData d) { return (int)d.t; }

        public string ToJson() { return t.ToString(Formatting.None); }
        public override string ToString()
        {
            JValue v = t as JValue;
            return v != null ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : t is JArray ? "JsonData array" : "JsonData object";
        }
    }

    public static class JsonMapper
    {
        class DataConverter : JsonConverter<JsonData>
        {
            public override JsonData ReadJson(JsonReader r, Type type, JsonData existing, bool hasExisting, JsonSerializer s) { return JsonData.Wrap(JToken.ReadFrom(r)); }
            public override void WriteJson(JsonWriter w, JsonData value, JsonSerializer s) { value.t.WriteTo(w); }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            DateParseHandling = DateParseHandling.None,
            Converters = { new DataConverter() }
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

        public static JsonData ToObject(string json)
        {
            using (JsonTextReader r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JsonData.Wrap(JToken.ReadFrom(r));
        }

        public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }
}
