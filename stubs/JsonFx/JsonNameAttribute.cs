// Stand-in for the JsonFx package, which no registry here serves: only the attribute that src/
// uses. The JSON work itself is done by Newtonsoft.Json (see Soldedex.json.JSON).
using System;

namespace JsonFx.Json {
    /// <summary>
    /// The JSON key of a field or property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
    public class JsonNameAttribute : Attribute {
        public readonly string Name;

        public JsonNameAttribute(string name) {
            Name = name;
        }
    }
}
