/*
 * Checks the hint attributes that player selection filtering attaches to selection requests. Hints
 * registers two filters for players and one for the AI. Each filter's IsValid decides whether it
 * applies to a request, and GetValidSelectionfilter and GetValidAISelectionfilter return only the
 * matching filters. The test flattens each returned filter's attributes into key and value pairs
 * and compares them in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Networking.selection.messages;
using Networking.selection.targetinformation;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.context.targetpickers;
using Soldedex.entities;
using Soldedex.json.events;
using Soldedex.selectionfilters;
using Soldedex.utils.ids;
using Soldedex.utils.localization;
using Xunit;

namespace Soldedex.Tests {
    public class SelectionFilterTests {
        /// <summary>
        /// Wraps two delegates as a SelectionFilter, so each hint can be written inline.
        /// </summary>
        class Filter : SelectionFilter {
            readonly Func<NetworkMessageEvent, bool> valid;
            readonly GetAttrsFunc attributes;
            public Filter(Func<NetworkMessageEvent, bool> valid, GetAttrsFunc attributes) => (this.valid, this.attributes) = (valid, attributes);
            public override bool IsValid(NetworkMessageEvent evt) => valid(evt);
            public override IEnumerable<IAttribute> GetAttributes(NetworkMessageEvent evt) => attributes(evt);
        }

        class Hints : PlayerSelectionFiltering {
            readonly PlayerEntity human;
            public Hints(Match m, PlayerEntity human) : base(m) { this.human = human; }
            /// <summary>
            /// A missing Points attribute counts as 0.
            /// </summary>
            static int Points(Entity e) => e.GetAttributeValue(TCAttributes.Points, 0);

            /// <summary>
            /// The first filter fits every request and chains step one hints by entity, step two
            /// hints by Points, and two custom choice labels. The second fits only target requests
            /// and adds the done hints. The AI filter fits only custom choices.
            /// </summary>
            public override void init() {
                base.init();
                filters.Add(new Filter(evt => true, evt => ForceSelectionStepOne(evt, e => e == human)
                    .Concat(FilterSelectionStepOne(evt, e => e != human))
                    .Concat(ForceSelectionStepTwo(evt, TrueSelection(), e => Points(e) == 2))
                    .Concat(FilterSelectionStepTwo(evt, TrueSelection(), e => Points(e) == 3))
                    .Concat(FilterCustomChoice(evt, "b"))
                    .Concat(FilterCustomChoice(evt, "none"))));
                filters.Add(new Filter(evt => evt is SelectionWithTargetsRequired, evt => DoneSelection().Concat(ForceDoneSelection())));
                aiFilters.Add(new Filter(evt => evt is CustomChoiceRequired, evt => ForceIntChoice(2).Concat(FilterIntChoice(0))));
            }
        }

        [Fact]
        public void HintsPickTheirAttributeAndEntityForTheMessagesTheyFit() {
            var h = new Harness();
            var cards = h.Deal(h.Human, 3);
            h.Run(new SelectedFrom(cards, h.Match).WithTargetContext(h.Human).PickingFor(new Move(h.Match.Playmat, h.Match)));
            var targets = h.Last<SelectionWithTargetsRequired>();
            h.Run(new SelectedCustomChoice(h.Match, new LocalizableText("a"), new LocalizableText("b")).WithTargetContext(h.Human).PickingFor(new NoopAction(h.Match)));
            var custom = h.Last<CustomChoiceRequired>();
            var hints = new Hints(h.Match, h.Human);
            hints.init();
            IEnumerable<(int, object)> For(IEnumerable<SelectionFilter> filters, NetworkMessageEvent evt) =>
                filters.SelectMany(f => f.GetAttributes(evt)).Select(a => (a.Key, a.Value));

            // For the target request, step one forces the human and the other step one hint adds
            // nothing. Step two forces cards[1] and filters cards[2]. Neither custom label
            // applies, and both done hints are added last.
            Assert.Equal(new (int, object)[] { (CoreAttributes.ForceSelectionStepOne.Key, h.Human.EntityID), (CoreAttributes.ForceSelectionStepTwo.Key, cards[1].EntityID),
                (CoreAttributes.FilterSelectionStepTwo.Key, cards[2].EntityID), (CoreAttributes.FilterDone.Key, true), (CoreAttributes.ForceDone.Key, true) },
                For(hints.GetValidSelectionfilter(targets), targets));
            // Puts an empty bot entry beside the human's, to check that step two still finds
            // cards[1].
            var emptyFirst = new SelectionWithTargetsRequired { TargetMap = new Dictionary<EntityID, TargetInformation[]> {
                [h.Bot.EntityID] = new TargetInformation[0], [h.Human.EntityID] = targets.TargetMap[h.Human.EntityID] } };
            Assert.Contains((CoreAttributes.ForceSelectionStepTwo.Key, (object)cards[1].EntityID), For(hints.GetValidSelectionfilter(emptyFirst), emptyFirst));
            // Between choices a and b, only b matches a label, at index 1, so FilterIntChoice 1 is
            // the only hint and none adds nothing.
            Assert.Equal(new (int, object)[] { (CoreAttributes.FilterIntChoice.Key, 1) }, For(hints.GetValidSelectionfilter(custom), custom));
            // The only AI filter fits custom choices, so the target request yields no AI filters.
            Assert.Empty(hints.GetValidAISelectionfilter(targets));
            Assert.Equal(new (int, object)[] { (CoreAttributes.ForceIntChoice.Key, 2), (CoreAttributes.FilterIntChoice.Key, 0) },
                For(hints.GetValidAISelectionfilter(custom), custom));
        }
    }
}
