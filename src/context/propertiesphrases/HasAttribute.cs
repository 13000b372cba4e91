/*
 * Filter that passes when the target's value for one attribute equals an expected value. Two nulls
 * count as a match; otherwise the value's own Equals decides, so a null value never matches a
 * non-null expectation.
 */
using System;
using Soldedex.attributes;

namespace Soldedex.context.propertiesphrases {
    public class HasAttribute<T> : PropertiesPhrase {
        private AttributeDefinition<T> attribute;
        private T expectedValue;
        
        public HasAttribute(AttributeDefinition<T> attribute, T expectedValue) {
            this.attribute = attribute;
            this.expectedValue = expectedValue;
        }
        
        public override bool Evaluate(Context context) {
            T value = context.Target.GetAttribute(attribute).Value;
            return (value == null && expectedValue == null) || (value != null && value.Equals(expectedValue));
        }
    }
}
