/*
 * Gives the event this action's context, fires it through the match's EventReactor and yields
 * whatever action the reactor returns.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.events;

namespace Soldedex.actions {
  public class FireEvent : Action {
    private Event evt;

    public FireEvent(Event evt, Match m) : base(m) {
      this.evt = evt;
    }

    public override IEnumerable<Action> execute() {
      yield return EventReactor.FireEvent(this.evt.WithContext(this.context));
    }
  }
}
