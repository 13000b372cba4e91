/*
 * A cost action whose payability is decided only by a caller-supplied predicate over the context;
 * executing it yields no follow-up actions and so has no effect.
 */
using Soldedex.context;
using Soldedex.entities;
using System;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class CheckPredicate : CostAction
    {
        Func<Context, bool> predicate;

        public CheckPredicate(Func<Context, bool> predicate, Match m) : base(m)
        {
            this.predicate = predicate;
        }

        public override bool CanBePaid(Context context)
        {
            return predicate(context);
        }

        public override IEnumerable<Action> execute()
        {
            yield break;
        }
    }

}
