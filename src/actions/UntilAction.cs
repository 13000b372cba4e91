/*
 * Runs the action now, then schedules its undo, built with this action's context, to run once when
 * the event next fires. The effect therefore lasts until that event.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.events;

namespace Soldedex.actions {
  public class UntilAction : Action {
    private Event evt;
    private Action action;

    public UntilAction(Event evt, Action action, Match m) : base(m) {
      this.action = action;
      this.evt = evt;
    }

    public override IEnumerable<Action> execute() {
      yield return action;
      yield return action.Undo(this.context).WhenOnce(evt);
    }
  }
}
