/*
 * Base for scripted tutorials: a subclass overrides innerActions to list its steps, and GetAction
 * wraps them in one ChainedAction on the match. The helpers build event-gated steps: When
 * overloads put the body in a WhenAction keyed by an Event, WhenOnce overloads pass it through
 * ActionDecorators.WhenOnce, and each TutorialAction payload becomes an EmitTutorialEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.events;

namespace Soldedex.tutorialScripts
{

    /// <summary>
    /// Adds nothing to ObjectAttributes; its instances are the payloads EmitTutorialEvent is built
    /// from, with null always passed as the third argument.
    /// </summary>
    public class TutorialAction : ObjectAttributes { }

    public class TutorialScript
    {
        protected Match match;
        public TutorialScript(Match m)
        {
            match = m;
        }

        /// <summary>
        /// The base script has no steps, so GetAction gives a ChainedAction over an empty list.
        /// </summary>
        public virtual List<Soldedex.actions.Action> innerActions()
        {
            return new List<Soldedex.actions.Action>();
        }
        public Soldedex.actions.Action GetAction()
        {
            return new ChainedAction(match, innerActions());
        }

        /// <summary>
        /// With exactly one TutorialAction argument this overload wins over the params one, so the
        /// event is used directly without a ChainedAction around it.
        /// </summary>
        protected Soldedex.actions.Action When(string eventName, TutorialAction action)
        {
            var ea = new EmitTutorialEvent(match, action, null);
            return new WhenAction(new Event(eventName), ea, match);
        }

        protected Soldedex.actions.Action When(string eventName, params TutorialAction[] actions)
        {
            // Select is lazy: the EmitTutorialEvent objects are created only when the sequence is
            // enumerated, and anew on each enumeration.
            var eas = actions.Select((a) => new EmitTutorialEvent(match, a, null));
            var ea = new ChainedAction(match, eas);
            return new WhenAction(new Event(eventName), ea, match);
        }

        /// <summary>
        /// Takes ready-made actions, so nothing is wrapped in EmitTutorialEvent.
        /// </summary>
        protected Soldedex.actions.Action When(string eventName, params Soldedex.actions.Action[] actions)
        {
            var ea = new ChainedAction(match, actions);
            return new WhenAction(new Event(eventName), ea, match);
        }

        protected Soldedex.actions.Action WhenOnce(string eventName, TutorialAction action)
        {
            var ea = new EmitTutorialEvent(match, action, null);
            return ActionDecorators.WhenOnce(ea, new Event(eventName));
        }

        protected Soldedex.actions.Action WhenOnce(string eventName, params TutorialAction[] actions)
        {
            IEnumerable<EmitTutorialEvent> eas = actions.Select((a) => new EmitTutorialEvent(match, a, null));
            ChainedAction ea = new ChainedAction(match, eas);
            return ActionDecorators.WhenOnce(ea, new Event(eventName));
        }

        /// <summary>
        /// Takes a prebuilt Event instead of building one from a name.
        /// </summary>
        protected Soldedex.actions.Action WhenOnce(Event evt, params TutorialAction[] actions)
        {
            IEnumerable<EmitTutorialEvent> eas = actions.Select((a) => new EmitTutorialEvent(match, a, null));
            ChainedAction ea = new ChainedAction(match, eas);
            return ActionDecorators.WhenOnce(ea, evt);
        }

        protected Soldedex.actions.Action WhenOnceAction(string eventName, params Soldedex.actions.Action[] actions)
        {
            ChainedAction ea = new ChainedAction(match, actions);
            return ActionDecorators.WhenOnce(ea, new Event(eventName));
        }
        protected Soldedex.actions.Action WhenOnceAction(Event evt, params Soldedex.actions.Action[] actions)
        {
            ChainedAction ea = new ChainedAction(match, actions);
            return ActionDecorators.WhenOnce(ea, evt);
        }
    }
}
