/*
 * Asks a player to pick one of several custom buttons, each described by a set of attributes, and
 * reads back the chosen index. WithSource and the forced flag shape a single request message.
 * pickTargets must be enumerated to send that request. ParseResponse then turns the client's reply
 * into at most one int.
 */
using System;
using System.Collections.Generic;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.entities;
using Networking.selection.messages;
using Soldedex.utils.ids;
using Action = Soldedex.actions.Action;

namespace Soldedex.context.targetpickers {
    public class ArchetypeCustomChoice : TargetPicker<int> {
        
        private readonly List<SerializableAttributes> buttons;
        private EntityID source = EntityID.Empty;
        /// <summary>
        /// Defaults to true, so only the three-argument constructor can make the choice optional.
        /// </summary>
        private bool forced = true;
        
        public ArchetypeCustomChoice(Match m, List<SerializableAttributes> buttons) : base(m) {
            this.buttons = buttons;
        }

        public ArchetypeCustomChoice(Match m, bool forced, List<SerializableAttributes> buttons) : base(m) {
            this.buttons = buttons;
            this.forced = forced;
        }
        
        public ArchetypeCustomChoice WithSource(EntityID eid) {
            source = eid;
            return this;
        }

        /// <summary>
        /// Accepts either a typed GameCustomChoice or a raw dictionary shaped like {"value":
        /// {"selection": n}}. Any other shape yields nothing, and a selection boxed as another
        /// numeric type, such as long, does not match.
        /// </summary>
        public override IEnumerable<int> ParseResponse(object response) {
            if (response is GameCustomChoice gameCustomChoice) {
                yield return gameCustomChoice.Selection;
            }
            else if (response is Dictionary<string, object> dict &&
                     dict.ContainsKey("value") &&
                     dict["value"] is Dictionary<string, object> val &&
                     val.ContainsKey("selection") &&
                     val["selection"] is int selection) {
                yield return selection;
            }
        }

        public override IEnumerable<Action> pickTargets() {
            if (!selectionCounter.HasValue) {
                selectionCounter = Match.GetNextSelectionCounter();
            }
            yield return new ArchetypeCustomChoiceRequired() {
                Counter = selectionCounter.Value,
                Buttons = buttons,
                SourceEntity = source,
                Prompt = Prompt,
                Kind = Kind,
                forced = forced,
                Attributes = attributes
            }.SendTo(context, Match);
        }
    }
}
