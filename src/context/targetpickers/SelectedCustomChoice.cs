/*
 * Follows the same button-choice flow as the archetype variant, but the buttons are localizable
 * texts passed as params and there is no forced flag. pickTargets yields one CustomChoiceRequired
 * action, and ParseResponse reads back the chosen index as a single int.
 */
using System;
using System.Collections.Generic;
using Networking.selection.messages.outgoing;
using Soldedex.actions;
using Soldedex.utils.ids;
using Networking.selection.messages;
using Soldedex.entities;
using Soldedex.utils.localization;
using JsonFx.Json;
using Action = Soldedex.actions.Action;

namespace Soldedex.context.targetpickers {
    public class SelectedCustomChoice : TargetPicker<int> {

        private readonly LocalizableText[] buttons;
        /// <summary>
        /// Stays EntityID.Empty unless WithSource is called.
        /// </summary>
        private EntityID source = EntityID.Empty;

        public SelectedCustomChoice(Match m, params LocalizableText[] buttons) : base(m) {
            this.buttons = buttons;
        }
        
        public SelectedCustomChoice WithSource(EntityID eid) {
            source = eid;
            return this;
        }

        /// <summary>
        /// Yields one int from a GameCustomChoice, or from a dictionary whose value.selection holds
        /// a boxed int. Any other reply yields an empty sequence.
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
            // The counter is taken once and reused, so enumerating pickTargets again resends the
            // request under the same counter instead of drawing a new one.
            if (!selectionCounter.HasValue) {
                selectionCounter = Match.GetNextSelectionCounter();
            }
            yield return new CustomChoiceRequired {
                Counter = selectionCounter.Value,
                Prompt = Prompt,
                Buttons = buttons,
                Kind = Kind,
                SourceEntity = source,
                Attributes = attributes
            }.SendTo(context, Match);
            }
    }
}
