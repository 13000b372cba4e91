/*
 * An action that yields nothing, for places that need an action but no effect.
 */
using System;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class NoopAction : Action
    {
        public NoopAction(Match m) : base(m)
        {
        }

        public override IEnumerable<Action> execute()
        {
            yield break;
        }
    }
}
