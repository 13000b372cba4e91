/*
 * Sets of attributes by key. SerializableAttributes is the form that travels in messages, and
 * MutableAttributes the one that code fills.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace Soldedex.attributes {
    public class SerializableAttributes {
        [JsonName("attributes")]
        public Dictionary<int, IAttribute> attributes = new Dictionary<int, IAttribute>();

        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        public IAttribute GetAttribute(int key) {
            attributes.TryGetValue(key, out var attr);
            return attr;
        }
    }

    public class MutableAttributes : SerializableAttributes {
        public MutableAttributes() { }

        public MutableAttributes(SerializableAttributes other) {
            if (other != null) {
                attributes = new Dictionary<int, IAttribute>(other.attributes);
            }
        }

        public void SetAttribute<T>(MutableAttribute<T> attr) {
            attributes[attr.Key] = attr;
        }
    }
}
