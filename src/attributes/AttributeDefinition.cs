/*
 * An attribute is a value stored under a numeric key; a definition binds the key to the value's
 * type and makes the attributes that carry it.
 */
namespace Soldedex.attributes {
    public interface IAttributeDefinition {
        int Key { get; }
    }

    public class AttributeDefinition<T> : IAttributeDefinition {
        public int Key { get; }

        public AttributeDefinition(int key) {
            Key = key;
        }

        public MutableAttribute<T> Factory(T value) {
            return new MutableAttribute<T>(Key, value);
        }
    }

    public interface IAttribute {
        int Key { get; }
        object Value { get; }
    }

    public class MutableAttribute<T> : IAttribute {
        public int Key { get; }
        public T Value { get; }

        public MutableAttribute(int key, T value) {
            Key = key;
            Value = value;
        }

        object IAttribute.Value => Value;
    }
}
