using System.Collections.Generic;
using System.Linq;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.entities;
using Soldedex.events;
using Soldedex.utils.ids;

namespace YawpSoldedex.actions {
    public class RunOnePerEventConditional : Action {

        IEnumerable<Action> actions;
        string eventID;

        public RunOnePerEventConditional(global::Soldedex.Match m, IEnumerable<Action> actions, string eventID) : base(m) {
            this.actions = actions;
            this.eventID = eventID;
        }

        RunOnePerEventAction subAction;  

        public override IEnumerable<Action> execute() {
            // A new sub-action is built on every execute, so its per-event state starts fresh each
            // run.
            var scheduled = subAction = new RunOnePerEventAction(Match, actions.ToList());

            // The event filter asks the same instance that is being scheduled, not the field that a
            // later execute replaces, so the filter and the actions it guards share one state.
            yield return scheduled.When(new Event(eventID).Where(context => scheduled.CanRunEvent(context)));
        }
    }
}
