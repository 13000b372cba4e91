/*
 * Moves the context's target into a destination entity, with the default placement or at a given
 * child index, then finds where the target actually sits among its new parent's children and
 * broadcasts EntityMoved with that position.
 */
using Soldedex.context;
using Soldedex.entities;
using Soldedex.messages;
using System.Collections.Generic;
using Utils;

namespace Soldedex.actions
{
    public class Move : Action
    {
        Entity destination;
        int positionInParent;

        public Move(Entity destination, Match m, int positionInParent = -1) : base(m)
        {
            this.destination = destination;
            this.positionInParent = positionInParent;
        }

        public override IEnumerable<Action> execute()
        {
            if (positionInParent == -1)
            {
                context.Target.MoveTo(destination);
            }
            else
            {
                context.Target.MoveTo(destination, positionInParent);
            }
            // The index is looked up after the move rather than taken from positionInParent, so
            // the message holds the real slot even when -1 was passed.
            var dest = context.Target.Parent.Children.FirstIndexOf(a => a == context.Target);
            yield return ActionDecorators.Send(new EntityMoved() { EntityID = this.context.Target.EntityID, DestinationID = destination.EntityID, PositionInParent = dest }, Match);
        }
    }
}
