/*
 * Packs a list of tutorial actions into one TutorialEvent, each converted to its serialized
 * attribute set, and yields a send of that event either to one player or to the whole match.
 */
using Soldedex.context;
using Soldedex.entities;
using Soldedex.networking;
using Soldedex.tutorialScripts;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace Soldedex.actions
{

    public class EmitTutorialEvent : Action
    {
        List<TutorialAction> tutorialActions;
        PlayerEntity player;

        /// <summary>
        /// Wraps the single tutorial action in a one-item list and passes it to the list
        /// constructor; a null player means the event is broadcast.
        /// </summary>
        public EmitTutorialEvent(Match m, TutorialAction ta, PlayerEntity player = null) :
            this(m, ListUtil.Only(ta).ToList())
        {
            this.player = player;
        }

        public override IEnumerable<Action> execute()
        {
            TutorialEvent tutorialEvent = new TutorialEvent()
            {
                tutorialActions = new List<Soldedex.attributes.MutableAttributes>()
            };

            foreach (TutorialAction ta in tutorialActions)
            {
                tutorialEvent.tutorialActions.Add(ta.SerializeAttributes());
            }

            if (player != null)
            {
                yield return ActionDecorators.SendTo(tutorialEvent, Match, player);
            }
            else
            {
                yield return ActionDecorators.Send(tutorialEvent, Match);
            }
        }

        /// <summary>
        /// This constructor leaves player null, so events built through it are always broadcast.
        /// </summary>
        public EmitTutorialEvent(Match m, List<TutorialAction> tas) : base(m)
        {
            this.tutorialActions = tas;
        }
    }
}
