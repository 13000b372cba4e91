/*
 * Takes the first child of the source pile and yields a Move to the destination targeted at it; an
 * empty source yields nothing, so the draw has no effect.
 */
using Soldedex.context;
using Soldedex.entities;
using System.Collections.Generic;
using System.Linq;

namespace Soldedex.actions
{
    public class DrawCard : Action
    {
        Entity from;
        Entity to;

        public DrawCard(Entity from, Entity to, Match m) : base(m)
        {
            this.from = from;
            this.to = to;
        }

        public override IEnumerable<Action> execute()
        {
            if (from.Children.Count > 0)
            {
                var e = from.ChildAt(0);
                yield return ActionDecorators.Targeting(new Move(to, Match), e);
            }
        }
    }
}
