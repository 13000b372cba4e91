/*
 * Yields whatever the pile's own Shuffle returns, so the reordering itself is done by the entity.
 */
using Soldedex.context;
using Soldedex.entities;
using System.Collections.Generic;
using System.Linq;

namespace Soldedex.actions
{
    public class Shuffle : Action
    {
        private Entity pile;

        public Shuffle(Entity pile, Match m) : base(m)
        {
            this.pile = pile;
        }

        public override IEnumerable<Action> execute()
        {
            yield return pile.Shuffle();

        }
    }


}
