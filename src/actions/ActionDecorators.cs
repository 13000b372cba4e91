/*
 * Extension methods that build common actions: sending a message through the match's
 * IMessageActionFactory, targeting an entity, running a sequence as one action, and registering
 * an action for an event.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.events;
using Soldedex.json.events;

namespace Soldedex.actions {
    public static class ActionDecorators {
        public static IMessageActionFactory MessageActionFactory = new DefaultMessageActionFactory();

        /// <summary>
        /// To every player; important is the caller's mark only.
        /// </summary>
        public static Action Send(this NetworkMessageEvent message, Match match, bool important = false, bool waitForResponse = true) {
            return MessageActionFactory.Create(message, match, null, waitForResponse);
        }

        public static Action SendTo(this NetworkMessageEvent message, Match match, PlayerEntity player) {
            return MessageActionFactory.Create(message, match, player, true);
        }

        /// <summary>
        /// To the player who selects: the owner of the context's source.
        /// </summary>
        public static Action SendTo(this NetworkMessageEvent message, Context context, Match match) {
            return message.SendTo(match, context.Source.OwningPlayer);
        }

        public static Action Targeting(this Action action, Entity entity) {
            return action.WithContext(new Context(entity));
        }

        public static Action AsAction(this IEnumerable<Action> actions, Match match) {
            return new ActionSequence(actions, match);
        }

        public static Action When(this Action action, Event evt) {
            return new WhenAction(evt, action, action.Match);
        }

        /// <summary>
        /// The registration removes itself after its first run.
        /// </summary>
        public static Action WhenOnce(this Action action, Event evt) {
            var remove = new RemoveAction(action.Match);
            remove.action = new[] { action, remove }.AsAction(action.Match);
            return remove.action.When(evt);
        }

        class ActionSequence : Action {
            readonly IEnumerable<Action> actions;

            public ActionSequence(IEnumerable<Action> actions, Match match) : base(match) {
                this.actions = actions;
            }

            public override IEnumerable<Action> execute() {
                return actions;
            }
        }
    }
}
