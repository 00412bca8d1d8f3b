// Stand-in for Unity's JsonUtility and for the JSONObject asset (not their own code); Newtonsoft.Json
// does the JSON work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: public and [SerializeField] fields of [Serializable] types; no properties,
    /// dictionaries or queues; a null string is written "", a null list or array [], a null
    /// serializable class as a new one; objects as their instance ID; overwrite replaces lists.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json))
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, settings);
            }
        }

        internal static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType()) && !type.GetElementType().IsArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return !type.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                Type type = ((FieldInfo)member).FieldType;
                property.ValueProvider = new NullReplacingProvider((FieldInfo)member);
                if (typeof(Object).IsAssignableFrom(type))
                {
                    property.Converter = new ObjectReferenceConverter();
                }
                else if ((type.IsArray || type.IsGenericType) && typeof(Object).IsAssignableFrom(type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]))
                {
                    property.ItemConverter = new ObjectReferenceConverter();
                }
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                return contract;
            }
        }

        sealed class NullReplacingProvider : IValueProvider
        {
            readonly FieldInfo field;
            public NullReplacingProvider(FieldInfo field) { this.field = field; }

            public void SetValue(object target, object value) => field.SetValue(target, value);

            public object GetValue(object target)
            {
                object value = field.GetValue(target);
                Type type = field.FieldType;
                if (value != null || typeof(Object).IsAssignableFrom(type))
                {
                    return value;
                }
                if (type == typeof(string))
                {
                    return "";
                }
                if (type.IsArray)
                {
                    return Array.CreateInstance(type.GetElementType(), 0);
                }
                // No depth cap applies here. A null field of a [Serializable] class that holds a
                // field of its own type gets a new instance at every level. Unity's serializer
                // stops after ten levels.
                return Activator.CreateInstance(type, true);
            }
        }

        sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(value is Object o && o != null ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken.Load(reader);
                return existingValue;
            }
        }
    }
}

/// <summary>The JSONObject asset's reading side: a parsed JSON value.</summary>
public class JSONObject
{
    readonly JToken token;

    public JSONObject(string json) : this(JToken.Parse(json)) { }
    JSONObject(JToken token) { this.token = token; }

    public bool IsObject => token.Type == JTokenType.Object;
    public bool HasField(string name) => token is JObject o && o.ContainsKey(name);
    public int Count => token is JContainer c ? c.Count : 0;
    public float f => token.Type == JTokenType.Integer || token.Type == JTokenType.Float ? token.Value<float>() : 0;
    public string str => token.Type == JTokenType.String ? token.Value<string>() : null;

    public JSONObject this[string name] => token is JObject o && o.TryGetValue(name, out JToken value) ? new JSONObject(value) : null;
    public JSONObject this[int index] => token is JArray a && index >= 0 && index < a.Count ? new JSONObject(a[index]) : token is JObject o && index >= 0 && index < o.Count ? new JSONObject(o.Properties().ElementAt(index).Value) : null;

    public override string ToString() => token.ToString(Formatting.None);
}
