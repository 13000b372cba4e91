/*
 * Detaches the context's target from its parent, removes it from the entity registry by its ID,
 * and yields a broadcast of EntityDestroyed carrying that ID.
 */
using Soldedex.context;
using Soldedex.messages;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class DestroyEntity : Action
    {
        public DestroyEntity(Match m) : base(m)
        {
        }

        public override IEnumerable<Action> execute()
        {
            this.context.Target.MoveTo(null);
            Entities.Remove(this.context.Target.EntityID);
            yield return ActionDecorators.Send(new EntityDestroyed() { EntityID = this.context.Target.EntityID }, Match);
        }
    }
}
