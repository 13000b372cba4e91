/*
 * Tests player selection end to end. This includes requests sent to the human, answers written
 * back through Match.Write, auto-selection, take-without-asking pickers, custom choices,
 * abilities, simultaneous requests, and matching answers by counter. Every test makes its own
 * Harness, deals cards to the human and moves picked cards to the playmat. The checks skip the
 * playmat's first two children, which are there before any move. The class sits in the console
 * collection because one test swaps Console.Error, and xUnit does not run tests in the same
 * collection in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Networking.selection.messages;
using Networking.selection.messages.outgoing;
using Networking.selection.targetinformation;
using Networking.selection.targetresponse;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.context.propertiesphrases;
using Soldedex.context.targetpickers;
using Soldedex.entities;
using Soldedex.utils.ids;
using Soldedex.utils.localization;
using Xunit;
using Action = Soldedex.actions.Action;

namespace Soldedex.Tests {
    [Collection("console")]
    public class SelectionTests {
        /// <summary>
        /// Every picker in these tests feeds its chosen targets into this move to the playmat.
        /// </summary>
        static Action ToPlaymat(Harness h) => new Move(h.Match.Playmat, h.Match);

        [Fact]
        public void HumanIsAskedAndTheMatchResumesOnTheAnswer() {
            var h = new Harness();
            var cards = h.Deal(h.Human, 3);
            // The request goes to Alice and lists the three dealt cards as valid targets. Nothing
            // moves until she answers.
            h.Run(new SelectedFrom(cards, h.Match, true, 2).WithTargetContext(h.Human).PickingFor(ToPlaymat(h)));
            var request = h.Last<SelectionWithTargetsRequired>();
            Assert.Equal(Harness.Alice, h.Sent.Last().Account);
            Assert.Equal(cards.Select(c => c.EntityID), ((EntityListTargetInformation)request.TargetMap[h.Human.EntityID][0]).ValidTargets);
            Assert.Equal(3, h.Hand(h.Human).Children.Count);

            // Picks move in answer order, so cards[2] lands before cards[0] and cards[1] stays in
            // the hand.
            h.Answer(request, Harness.Alice, cards[2], cards[0]);
            Assert.Equal(new[] { cards[1] }, h.Hand(h.Human).Children);
            Assert.Equal(new[] { cards[2], cards[0] }, h.Match.Playmat.Children.Skip(2));
        }

        [Fact]
        public void AnswersKeepOfferedTargetsOnceEachUpToMaxAndAnEmptyAnswerFails() {
            var h = new Harness(cards: 4);
            var cards = h.Deal(h.Human, 4);
            var picker = new SelectedFrom(cards, h.Match, true, 2).With(c => c.Target.GetAttributeValue(TCAttributes.Points, 0) > 1);
            h.Run(picker.WithTargetContext(h.Human).PickingFor(ToPlaymat(h)));
            // Trace with max 2: cards[0] fails the Points test, null is dropped, and the repeated
            // cards[3] counts once. cards[1] fills the second slot, and cards[2] comes after the
            // limit.
            h.Answer(h.Last<SelectionWithTargetsRequired>(), Harness.Alice, cards[0], cards[3], null, cards[3], cards[1], cards[2]);
            Assert.True(picker.Succeeded);
            Assert.Equal(new[] { cards[3], cards[1] }, h.Match.Playmat.Children.Skip(2));

            // An empty answer makes the pick fail, and both remaining hand cards stay.
            var empty = new SelectedFrom(h.Hand(h.Human), h.Match);
            h.Run(empty.WithTargetContext(h.Human).PickingFor(ToPlaymat(h)));
            h.Answer(h.Last<SelectionWithTargetsRequired>(), Harness.Alice);
            Assert.False(empty.Succeeded);
            Assert.Equal(2, h.Hand(h.Human).Children.Count);
        }

        /// <summary>
        /// Cases: 2 valid cards with max 2 are taken without asking. 3 cards with max 2 lead to a
        /// request and no move. 3 cards with min 3 and max 1 are all taken without asking.
        /// </summary>
        [Theory]
        [InlineData(2, -1, 2, true)]
        [InlineData(3, -1, 2, false)]
        [InlineData(3, 3, 1, true)]
        public void ForcedAutoSelectTakesFewEnoughTargetsWithoutAsking(int valid, int min, int max, bool auto) {
            var h = new Harness();
            var cards = h.Deal(h.Human, valid);
            h.Run(new SelectedFrom(cards, h.Match, true, max, min).WithAutoSelect().WithTargetContext(h.Human).PickingFor(ToPlaymat(h)));
            Assert.Equal(auto, h.Messages<SelectionWithTargetsRequired>().Count == 0);
            Assert.Equal(auto ? valid : 0, h.Match.Playmat.Children.Count - 2);
        }

        [Fact]
        public void TakeAllAndSingleFromTakeWithoutAsking() {
            var h = new Harness(cards: 4);
            var deck = h.Deck(h.Human);
            // Only card-3 passes the Points filter. SingleFrom then takes card-1 and AllFrom takes
            // the rest, and none of them sends a selection message.
            h.Run(new TakeFrom(2, deck, h.Match).With(new HasAttribute<int?>(TCAttributes.Points, 3)).PickingFor(new Move(h.Hand(h.Human), h.Match)));
            Assert.Equal(new[] { "card-3" }, h.Hand(h.Human).Children.Select(c => c.Name));
            h.Run(new SingleFrom(deck, h.Match).PickingFor(new Move(h.Hand(h.Human), h.Match)));
            Assert.Equal("card-1", h.Hand(h.Human).Children.Last().Name);
            h.Run(new AllFrom(deck, h.Match).PickingFor(new Move(h.Hand(h.Human), h.Match)));
            Assert.Empty(deck.Children);
            Assert.Empty(h.Messages<SelectionMessage>());
        }

        [Fact]
        public void CustomChoicesRunTheChosenAction() {
            var h = new Harness();
            var ran = new List<string>();
            // Choice 0 runs a and choice 1 runs b, so ran records the chosen index.
            CustomChoiceActions Choices() => new CustomChoiceActions(h.Match,
                new AnonymousAction(_ => ran.Add("a"), h.Match), new AnonymousAction(_ => ran.Add("b"), h.Match));

            h.Run(new SelectedCustomChoice(h.Match, new LocalizableText("a"), new LocalizableText("b")).WithTargetContext(h.Human).PickingFor(Choices()));
            var request = h.Last<CustomChoiceRequired>();
            // Choosing 1 runs b. The archetype choice, answered through a dictionary message with
            // selection 0, then runs a. Each finished choice sends Alice one SelectionFinished.
            h.Match.Write(new GameCustomChoice(request.GameID, 1, request.Counter), Harness.Alice);

            var buttons = new List<SerializableAttributes> { new MutableAttributes(), new MutableAttributes() };
            h.Run(new ArchetypeCustomChoice(h.Match, buttons).WithTargetContext(h.Human).PickingFor(Choices()));
            h.Match.Write(new Dictionary<string, object> { ["name"] = "GameCustomChoice", ["counter"] = h.Last<ArchetypeCustomChoiceRequired>().Counter,
                ["value"] = new Dictionary<string, object> { ["selection"] = 0 } }, Harness.Alice);
            Assert.Equal(new[] { "b", "a" }, ran);
            Assert.Equal(2, h.Messages<SelectionFinished>(Harness.Alice).Count);

            var outOfRange = Choices();
            // A fixed pick of 2 lies outside the two choices, so the choice action does not
            // succeed.
            h.Run(new StaticTargetPicker<int>(h.Match, new[] { 2 }).WithTargetContext(h.Human).PickingFor(outOfRange));
            Assert.False(outOfRange.Succeeded);
        }

        [Fact]
        public void RunAbilityPaysTheCostThenRunsTheChosenAbility() {
            var h = new Harness();
            var ability = new Ability(h.Match);
            ability.MoveTo(h.Human);
            var card = h.Deal(h.Human, 1)[0];
            // Alice picks the ability and answers its target with the card. The log shows the cost
            // ran before the action, and a single SelectionFinished follows.
            h.Run(new AbilityPicker(h.Match).WithTargetContext(h.Human).PickingFor(new RunAbility(h.Match)));
            h.Match.Write(new SelectionWithTargets(h.Last<SelectionWithTargetsRequired>(), ability.EntityID,
                new TargetResponse[] { new EntityListTargetResponse(new[] { card.EntityID }) }), Harness.Alice);
            Assert.Equal(new[] { "cost", "action True" }, ability.Log);
            Assert.Single(h.Messages<SelectionFinished>(Harness.Alice));
        }

        [Fact]
        public void PlayersAskedAtOnceAnswerInAnyOrder() {
            var h = new Harness(botIsHuman: true);
            var answered = new List<AccountID>();
            var done = new ManualResetEventSlim();
            // Both players get a CustomChoiceRequired. The requests are then placed in
            // ActiveSimultaneousAccounts directly.
            h.AskAtOnce(answered, done, h.Human, h.Bot);
            CustomChoiceRequired RequestTo(AccountID a) => h.Last<CustomChoiceRequired>(a);
            h.Match.ActiveSimultaneousAccounts[Harness.Alice] = RequestTo(Harness.Alice);
            h.Match.ActiveSimultaneousAccounts[Harness.BotID] = RequestTo(Harness.BotID);

            // The bot answers first. Its entry leaves the map, but done stays unset until Alice
            // answers as well, and answered keeps the order of answers.
            h.Match.Write(new GameCustomChoice(null, 0, RequestTo(Harness.BotID).Counter), Harness.BotID);
            Assert.False(done.IsSet);
            Assert.Equal(new[] { Harness.Alice }, h.Match.ActiveSimultaneousAccounts.Keys);
            h.Match.Write(new GameCustomChoice(null, 0, RequestTo(Harness.Alice).Counter), Harness.Alice);
            Assert.True(done.IsSet);
            Assert.Empty(h.Match.ActiveSimultaneousAccounts);
            Assert.Equal(new[] { Harness.BotID, Harness.Alice }, answered);
        }

        [Fact]
        public void RouterTakesOneAnswerPerCounterAndRefusesUnknownCounters() {
            var h = new Harness();
            var cards = h.Deal(h.Human, 2);
            // The two selections run one after another, so the second request appears only after
            // the first is answered.
            h.Run(new[] { 0, 1 }.Select(_ => new SelectedFrom(cards, h.Match).WithTargetContext(h.Human).PickingFor(ToPlaymat(h))).AsAction(h.Match));
            var first = h.Last<SelectionWithTargetsRequired>();
            h.Answer(first, Harness.Alice, cards[0]);
            var second = h.Last<SelectionWithTargetsRequired>();
            var log = new StringWriter();
            var stderr = Console.Error;
            Console.SetError(log);
            try {
                // A repeat answer to the used counter writes nothing to the error log. An unknown
                // counter logs a no-match error. The second request stays pending, and only
                // cards[0] moved.
                h.Answer(first, Harness.Alice, cards[1]);
                Assert.Equal("", log.ToString());
                h.Match.Write(new GameCustomChoice(null, 0, second.Counter + 1000), Harness.Alice);
                Assert.Contains("could not find a matching response", log.ToString());
            } finally {
                // Restored in finally so that a failed assertion still puts the real Console.Error
                // back.
                Console.SetError(stderr);
            }
            Assert.Equal(new[] { cards[0] }, h.Match.Playmat.Children.Skip(2));
            Assert.True(h.Match.HasPendingResponse(second.Counter));
        }
    }
}
