/*
 * JSON text of the engine's objects, written and read by Newtonsoft.Json. A field's JsonName is
 * its key, delegates are left out, and class names travel in the text ("$type") wherever the
 * declared type does not tell them, so Deserialize with no type gives back the same class.
 */
using System;
using System.Reflection;
using JsonFx.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Soldedex.json {
    public static class JSON {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new JsonNameContractResolver()
        };

        public static string ToJSON(object obj, bool prettyPrint = false) {
            return JsonConvert.SerializeObject(obj, typeof(object), prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        /// <summary>
        /// A null type takes the class named in the text.
        /// </summary>
        public static object Deserialize(string json, Type type) {
            return JsonConvert.DeserializeObject(json, type ?? typeof(object), settings);
        }

        class JsonNameContractResolver : DefaultContractResolver {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
                var property = base.CreateProperty(member, memberSerialization);
                var name = member.GetCustomAttribute<JsonNameAttribute>();
                if (name != null) {
                    property.PropertyName = name.Name;
                }
                if (typeof(Delegate).IsAssignableFrom(property.PropertyType)) {
                    property.Ignored = true;
                }
                return property;
            }
        }
    }
}
