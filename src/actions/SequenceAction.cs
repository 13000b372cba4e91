/*
 * Brackets a chain of actions between StartSequence and StopSequence broadcasts that share one
 * SequenceID and the given name, running the chain with this action's context between them.
 */
using Soldedex.context;
using Soldedex.messages.sequence;
using Soldedex.utils.ids;
using System;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class SequenceAction : Action
    {
        string name;
        IEnumerable<Action> actions;

        public SequenceAction(string name, Match m, params Action[] actions) : base(m)
        {
            this.name = name;
            this.actions = actions;
        }

        public SequenceAction(string name, Match m) : base(m)
        {
            this.name = name;
            this.actions = null;
        }

        public SequenceAction(string name, Match m, IEnumerable<Action> actions) : base(m)
        {
            this.name = name;
            this.actions = actions;
        }

        public override IEnumerable<Action> execute()
        {
            // A new ID is made on every run, so executing the same instance twice produces two
            // distinct sequences.
            SequenceID seq = new SequenceID();
            yield return ActionDecorators.Send(new StartSequence{SequenceID = seq, Name = name}, Match);
            // With the name-only constructor the list is null, so only the start and stop messages
            // are sent.
            if (this.actions != null)
            {
                yield return new ChainedAction(Match, actions).WithContext(context);
            }
            yield return ActionDecorators.Send(new StopSequence{SequenceID = seq, Name = name}, Match);
        }
    }
}
