/*
 * Stores a new value for one typed attribute on the context's target entity, then yields a send of
 * AttributeModified carrying the entity's ID and the attribute built by the definition's factory
 * from that value.
 */
using Soldedex.attributes;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.messages;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class ChangeAttribute<T> : Action
    {
        private AttributeDefinition<T> attribute;
        private T value;
        public ChangeAttribute(AttributeDefinition<T> attribute, T value, Match m) : base(m)
        {
            this.attribute = attribute;
            this.value = value;
        }

        public override IEnumerable<Action> execute()
        {
            // The entity is changed before the message is yielded, so the change is already in
            // place when the message goes out.
            this.context.Target.SetAttribute(attribute, value);
            yield return ActionDecorators.Send(new AttributeModified() { EntityID = this.context.Target.EntityID, Attribute = attribute.Factory(value) }, Match, true, true);
        }
    }
}
