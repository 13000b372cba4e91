/*
 * Removes the action held in the public field from the EventReactor. That field must be set before
 * execution.
 */
using System.Collections.Generic;
using Soldedex.events;

namespace Soldedex.actions {
  public class RemoveAction : Action {
    public Action action;

    public RemoveAction(Match m) : base(m) {
    }

    public override IEnumerable<Action> execute() {
      EventReactor.Remove(action);
      yield break;
    }
  }
}
