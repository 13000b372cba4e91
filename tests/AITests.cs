using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Networking.selection.messages;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.context.targetpickers;
using Soldedex.entities.ai;
using Soldedex.utils.localization;
using Xunit;
using Action = Soldedex.actions.Action;

namespace Soldedex.Tests {
    public class AITests {
        static readonly LocalizableText[] Buttons = { new LocalizableText("a"), new LocalizableText("b"), new LocalizableText("c") };

        static CustomChoiceActions Choices(Harness h, List<string> ran) => new CustomChoiceActions(h.Match,
            Enumerable.Range(0, 3).Select(i => (Action)new AnonymousAction(_ => ran.Add("choice " + i), h.Match)).ToArray());

        /// <summary>
        /// The AI player is asked for two or three of its five cards, then for a custom and an
        /// archetype choice; gives what landed on the playmat and the choices that ran.
        /// </summary>
        static List<string> PlayAsAI(int seed) {
            var h = new Harness(seed, cards: 5);
            var cards = h.Deal(h.Bot, 5);
            var ran = new List<string>();
            var done = new ManualResetEventSlim();
            var buttons = Buttons.Select(_ => (SerializableAttributes)new MutableAttributes()).ToList();
            h.Run(new Action[] {
                new SelectedFrom(cards, h.Match, true, 3, 2).WithTargetContext(h.Bot).PickingFor(new Move(h.Match.Playmat, h.Match)),
                new SelectedCustomChoice(h.Match, Buttons).WithTargetContext(h.Bot).PickingFor(Choices(h, ran)),
                new ArchetypeCustomChoice(h.Match, buttons).WithTargetContext(h.Bot).PickingFor(Choices(h, ran)),
                new AnonymousAction(_ => done.Set(), h.Match) }.AsAction(h.Match));
            Assert.True(done.Wait(10000));
            var played = h.Match.Playmat.Children.Skip(2).Select(c => c.Name).ToList();
            Assert.InRange(played.Count, 2, 3);
            Assert.Equal(2, ran.Count);
            Assert.Empty(h.Messages<SelectionMessage>());
            return played.Concat(ran).ToList();
        }

        [Fact]
        public void AIAnswersItsSelectionsByItselfAndTheSameSeedRepeatsThem() {
            Assert.Equal(PlayAsAI(5), PlayAsAI(5));
            Assert.True(Enumerable.Range(1, 4).Select(seed => string.Join(",", PlayAsAI(seed))).Distinct().Count() > 1);
        }

        [Fact]
        public void ValuesPushedIntoTheMatchRandomAreDrawnNewestFirst() {
            var h = new Harness();
            var ran = new List<string>();
            var done = new ManualResetEventSlim();
            h.Match.Random.Push(1);
            h.Match.Random.Push(2);
            h.Run(new Action[] {
                new SelectedCustomChoice(h.Match, Buttons).WithTargetContext(h.Bot).PickingFor(Choices(h, ran)),
                new SelectedCustomChoice(h.Match, Buttons).WithTargetContext(h.Bot).PickingFor(Choices(h, ran)),
                new AnonymousAction(_ => done.Set(), h.Match) }.AsAction(h.Match));
            Assert.True(done.Wait(10000));
            Assert.Equal(new[] { "choice 2", "choice 1" }, ran);
            Assert.InRange(h.Match.Random.Next(3), 0, 2);
        }

        [Fact]
        public void RankedChoicesAnswerAWaitingSelection() {
            var h = new Harness();
            var ability = new Ability(h.Match);
            ability.MoveTo(h.Human);
            var ran = new List<string>();
            h.Run(new SelectedCustomChoice(h.Match, Buttons).WithTargetContext(h.Human).PickingFor(Choices(h, ran)));
            var custom = new AIChoiceCustom(ability, new AIChoiceContext(h.Match, h.Last<CustomChoiceRequired>()), 10);
            custom.UpdateChoice(15, 2);
            custom.UpdateChoice(15, 1);
            custom.UpdateChoice(5, 0);
            custom.SendResponse();
            Assert.Equal(new[] { "choice 2" }, ran);

            var card = h.Deal(h.Human, 1)[0];
            h.Run(new AbilityPicker(h.Match).WithTargetContext(h.Human).PickingFor(new RunAbility(h.Match)));
            var grouping = new AIChoiceEntityGrouping(ability, new AIChoiceContext(h.Match, h.Last<SelectionWithTargetsRequired>()), 50);
            grouping.SetTarget(new[] { card.EntityID });
            grouping.SendResponse();
            Assert.Equal(new[] { "cost", "action True" }, ability.Log);
        }
    }
}
