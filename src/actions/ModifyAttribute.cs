/*
 * Adds a delta to a nullable integer attribute on the context's target by yielding a
 * ChangeAttribute carrying the new sum.
 */
using Soldedex.attributes;
using Soldedex.context;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class ModifyAttribute : Action
    {
        private AttributeDefinition<int?> attribute;
        private int delta;
        public ModifyAttribute(AttributeDefinition<int?> attribute, int delta, Match m) : base(m)
        {
            this.attribute = attribute;
            this.delta = delta;
        }

        public override IEnumerable<Action> execute()
        {
            // The sum is computed when this action runs, not when it is built, so it uses the
            // target's value at that moment.
            yield return new ChangeAttribute<int?>(attribute,
                this.context.Target.GetAttributeValue(attribute, 0) + delta, Match);
        }
    }

}
