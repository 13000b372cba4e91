/*
 * Wraps a delegate as an action, and the delegate receives this action's context when execute
 * runs. The Action<Context> overload runs the delegate for its side effect only.
 */
using System;
using System.Collections.Generic;
using Soldedex.context;

namespace Soldedex.actions {
  public class AnonymousAction : Action {
    private Func<Context, IEnumerable<Action>> action;

    public AnonymousAction(Func<Context, IEnumerable<Action>> action, Match m) : base(m) {
      this.action = action;
    }

    public AnonymousAction(Action<Context> action, Match m) : base(m) {
      // Returning the NoopAction works as a sequence because every Action is itself an
      // IEnumerable<Action>.
      this.action = (context) => {
        action(context);
        return new NoopAction(this.Match);
      };
    }

    public override IEnumerable<Action> execute() {
      return action(this.context).AsAction(this.Match);
    }
  }
}
