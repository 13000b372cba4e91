/*
 * Registers the action with the EventReactor to run when the event occurs. Executing this step
 * only registers; it yields no action itself.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.events;

namespace Soldedex.actions {
  public class WhenAction : Action {
    private Event evt;
    private Action action;

    public WhenAction(Event evt, Action action, Match m) : base(m) {
      this.action = action;
      this.evt = evt;
    }

    public override IEnumerable<Action> execute() {
      EventReactor.When(evt, action);
      yield break;
    }
  }
}
