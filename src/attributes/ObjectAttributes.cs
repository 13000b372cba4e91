/*
 * Base of everything that carries attributes: entities, archetypes and tutorial actions. Reading
 * an absent attribute gives its default value; SerializeAttributes gives a copy of the set.
 */
namespace Soldedex.attributes {
    public class ObjectAttributes {
        MutableAttributes attributes;

        public ObjectAttributes() {
            attributes = new MutableAttributes();
        }

        /// <summary>
        /// Copies other's attributes; a null other gives an empty set.
        /// </summary>
        public ObjectAttributes(ObjectAttributes other) {
            attributes = new MutableAttributes(other?.attributes);
        }

        public ObjectAttributes(MutableAttributes attributes) {
            this.attributes = new MutableAttributes(attributes);
        }

        public IAttribute GetAttribute(int key) {
            return attributes.GetAttribute(key);
        }

        public MutableAttribute<T> GetAttribute<T>(AttributeDefinition<T> attribute) {
            return attributes.GetAttribute(attribute.Key) as MutableAttribute<T> ?? attribute.Factory(default);
        }

        public void SetAttribute<T>(AttributeDefinition<T> attribute, T value) {
            attributes.SetAttribute(attribute.Factory(value));
        }

        public void Has<T>(AttributeDefinition<T> attribute, T value) {
            SetAttribute(attribute, value);
        }

        public T GetAttributeValue<T>(AttributeDefinition<T?> attribute, T defaultValue) where T : struct {
            return GetAttribute(attribute).Value ?? defaultValue;
        }

        public T GetAttributeValue<T>(AttributeDefinition<T> attribute, T defaultValue) where T : class {
            return GetAttribute(attribute).Value ?? defaultValue;
        }

        public virtual MutableAttributes SerializeAttributes() {
            return new MutableAttributes(attributes);
        }
    }
}
