/*
 * Tests the rule-running actions: event listeners, one-per-event conditionals, scenario turn
 * setup, the trigger publisher, costs and chained actions. Most checks record side effects as
 * strings in the shared log through Log actions. The rest read the messages captured by the
 * harness. Fire attaches the given entity as the event's context source, and the Where clauses and
 * Fired filters in these tests compare that source with h.Human and h.Bot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Networking.eventtriggers.clientactions;
using Networking.selection.messages;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.context;
using Soldedex.context.targetpickers;
using Soldedex.entities;
using Soldedex.events;
using Soldedex.messages;
using Soldedex.triggers;
using Soldedex.utils.ids;
using Xunit;
using YawpSoldedex.actions;
using Action = Soldedex.actions.Action;

namespace Soldedex.Tests {
    public class RulesTests {
        readonly Harness h = new Harness();
        readonly List<string> log = new List<string>();

        /// <summary>
        /// The order of entries in log shows which listeners ran, and in what sequence.
        /// </summary>
        Action Log(string s) => new AnonymousAction(_ => log.Add(s), h.Match);

        void Fire(string name, Entity source) => h.Run(new FireEvent(new Event(name), h.Match).WithContext(source));

        /// <summary>
        /// Test action for RunOnePerEventConditional. FiredBy decides whether the action fits the
        /// event's context, IsRepeatable decides whether it stays registered after running, and
        /// execute records its name.
        /// </summary>
        class Fired : Action, IEventFiredCommand {
            readonly string name;
            readonly bool repeatable;
            readonly List<string> log;
            readonly Func<Context, bool> filter;

            public Fired(Match m, List<string> log, string name, bool repeatable, Func<Context, bool> filter) : base(m) {
                (this.log, this.name, this.repeatable, this.filter) = (log, name, repeatable, filter);
            }

            public override IEnumerable<Action> execute() {
                log.Add(name);
                yield break;
            }

            public bool FiredBy(Context context) => filter(context);
            public bool IsRepeatable() => repeatable;
        }

        /// <summary>
        /// Payable while the source has a point; paying takes one.
        /// </summary>
        class PointCost : CostAction {
            public PointCost(Match m) : base(m) { }
            /// <summary>
            /// A missing Points attribute counts as 0, so an entity without one cannot pay.
            /// </summary>
            public override bool CanBePaid(Context context) => context.Source.GetAttributeValue(TCAttributes.Points, 0) >= 1;
            public override IEnumerable<Action> execute() {
                // Paying subtracts one from the context source, so the cost must run with a
                // context whose Source holds the Points.
                yield return new ModifyAttribute(TCAttributes.Points, -1, Match).Targeting(context.Source);
            }
        }

        /// <summary>
        /// The effect stores this definition's trigger value in the playmat's Level. The trigger
        /// test reads it back as 2 after phase 2 runs.
        /// </summary>
        class Aura : TriggerDefinition {
            public Aura(Match m) : base(m, "aura") { }
            public override CostAction Cost(Match match, Context context) => new NoCostAction(match);
            public override EntityID GetEntityID() => EntityID;
            public override void InitializeTrigger(Trigger t) { t.onTrigger = Trigger; }
            public override IEnumerable<Action> GetEffects(Match match, Context context) {
                yield return new AnonymousAction(_ => Match.Playmat.SetAttribute(TCAttributes.Level, trigger), match);
            }
        }

        [Fact]
        public void EventsRunTheActionsRegisteredForThem() {
            // Kept in a variable so that RemoveAction can later take this same instance off the
            // event.
            var always = Log("always");
            h.Run(always.When(new Event("E")));
            h.Run(Log("once").WhenOnce(new Event("E")));
            h.Run(new WhenAction(new Event("E").Where(c => c.Source == h.Bot), Log("bot"), h.Match));
            // Trace: the human fire runs always and once, Other runs nothing, and the bot fire
            // runs always and bot. After removal, only bot runs, which gives the five expected
            // entries.
            Fire("E", h.Human);
            Fire("Other", h.Bot);
            Fire("E", h.Bot);
            h.Run(new RemoveAction(h.Match) { action = always });
            Fire("E", h.Bot);
            Assert.Equal(new[] { "always", "once", "always", "bot", "bot" }, log);

            // The first End sends a ShowCutScene with a null key after the intro. The second End
            // adds nothing, so only two messages result.
            h.Run(new UntilAction(new Event("End"), new ShowCutSceneAction(h.Match, "intro"), h.Match));
            Fire("End", h.Human);
            Fire("End", h.Human);
            Assert.Equal(new[] { "intro", null }, h.Messages<ShowCutScene>().Select(m => m.CutSceneKey));
        }

        [Fact]
        public void OnePerEventRunsTheFirstFittingActionAndDropsItUnlessRepeatable() {
            // Only the first fitting entry runs per event. The first Tick runs once and drops it,
            // the bot Tick fits nothing, and the two later human Ticks each run the repeatable
            // human entry.
            h.Run(new RunOnePerEventConditional(h.Match, new Action[] {
                new Fired(h.Match, log, "once", false, c => true), new Fired(h.Match, log, "human", true, c => c.Source == h.Human) }, "Tick"));
            Fire("Tick", h.Human);
            Fire("Tick", h.Bot);
            Fire("Tick", h.Human);
            Fire("Tick", h.Human);
            Assert.Equal(new[] { "once", "human", "human" }, log);

            log.Clear();
            // Running the same instance twice makes a single Tock log its non-repeatable entry
            // twice.
            var twice = new RunOnePerEventConditional(h.Match, new Action[] { new Fired(h.Match, log, "each", false, c => true) }, "Tock");
            h.Run(twice);
            h.Run(twice);
            Fire("Tock", h.Human);
            Assert.Equal(new[] { "each", "each" }, log);
        }

        [Fact]
        public void ScenarioTurnSetupRunsOnItsPlayersTurnOnce() {
            // Trace: nothing runs for the bot on turn 1 or the human on turn 2. The setup runs on
            // turn 2 for the bot, and a repeated bot fire does not run it again.
            h.Run(new ScenarioTurnSetup(h.Match, new[] { Log("setup") }, 1, 2));
            h.Match.Playmat.SetAttribute(TCAttributes.OnTurn, 1);
            Fire("PrePlayerTurn", h.Bot);
            h.Match.Playmat.SetAttribute(TCAttributes.OnTurn, 2);
            Fire("PrePlayerTurn", h.Human);
            Assert.Empty(log);
            Fire("PrePlayerTurn", h.Bot);
            Fire("PrePlayerTurn", h.Bot);
            Assert.Equal(new[] { "setup" }, log);
        }

        [Fact]
        public void TriggersRunByPhaseAndAreKeptOnThePlaymat() {
            var aura = new Aura(h.Match);
            // Each trigger belongs to the aura's entity, and its effect logs its name.
            Trigger Make(int phase, string name) => new Trigger(aura.EntityID, phase, (p, m, c) => new[] { Log(name) });
            var (a, b, c) = (Make(1, "a"), Make(1, "b"), Make(2, "c"));
            var publisher = new TriggerPublisher(h.Match);
            // a is added twice, yet phase 1 logs it only once. Phase 2's c does not run on phase
            // 1.
            foreach (var t in new[] { a, b, c, a }) publisher.AddSubscriber(t);
            h.Run(publisher.OnTrigger(1, new Context(h.Human)).AsAction(h.Match));
            Assert.Equal(new[] { "a", "b" }, log);
            publisher.RemoveSubscriber(a);
            // Subscribers live in the playmat's Triggers attribute, so removing a leaves b and c
            // there.
            Assert.Equal(new[] { b, c }, h.Match.Playmat.GetAttributeValue(TCAttributes.Triggers, null as List<Trigger>));

            // After Init, the new publisher's triggerMap holds phases 1 and 2, the phases of the
            // stored b and c. Phase 2 then runs through the Aura definition, whose effect sets the
            // playmat's Level.
            var rebuilt = new TriggerPublisher(h.Match);
            rebuilt.Init();
            h.Run(rebuilt.OnTrigger(2, new Context(h.Human)).AsAction(h.Match));
            Assert.Equal(2, h.Match.Playmat.GetAttributeValue(TCAttributes.Level, 0));
            Assert.Equal(new[] { 1, 2 }, rebuilt.triggerMap.Keys.OrderBy(k => k));
        }

        [Fact]
        public void CostedActionRunsOnlyWhenPayableAndPaysOnlyOnSuccess() {
            var cards = h.Deal(h.Human, 1);
            int Points() => h.Human.GetAttributeValue(TCAttributes.Points, 0);
            // The card pick is wrapped with a PointCost and run with the human as context source,
            // so the cost reads the human's Points.
            void PlayCosted() => h.Run(new CostedAction(new SelectedFrom(cards, h.Match).PickingFor(new Move(h.Match.Playmat, h.Match)),
                new PointCost(h.Match), h.Match).WithContext(h.Human));
            h.Human.SetAttribute(TCAttributes.Points, 1);
            // With 1 point, an empty answer leaves the point unspent.
            PlayCosted();
            h.Answer(h.Last<SelectionWithTargetsRequired>(), Harness.Alice);
            Assert.Equal(1, Points());
            PlayCosted();
            // A real pick moves the card and takes the point. The third play, at 0 points, sends
            // no new request, so only two requests exist.
            h.Answer(h.Last<SelectionWithTargetsRequired>(), Harness.Alice, cards[0]);
            Assert.Equal(0, Points());
            Assert.Same(h.Match.Playmat, cards[0].Parent);
            PlayCosted();
            Assert.Equal(2, h.Messages<SelectionWithTargetsRequired>().Count);
        }

        [Fact]
        public void CompositeCostsCombineTheirParts() {
            var m = h.Match;
            var context = new Context(h.Human);
            var (yes, no) = (new BoolAction(true, m), new BoolAction(false, m));
            // A composite is payable only when every part is, and an empty composite is payable.
            // An any-cost needs at least one payable part, so an empty one is not. yes.Then(no)
            // fails because one part fails.
            Assert.True(new CompositeCostAction(m, yes, new NoCostAction(m)).CanBePaid(context));
            Assert.True(new CompositeCostAction(m).CanBePaid(context));
            Assert.False(yes.Then(no).CanBePaid(context));
            Assert.True(new AnyCostAction(m, no, yes).CanBePaid(context));
            Assert.False(new AnyCostAction(m).CanBePaid(context));
            Assert.False(new CheckPredicate(c => c.Source == h.Bot, m).CanBePaid(context));

            // From 3 points, the chained pair takes two and the any-cost takes one through its
            // payable first part, leaving 0.
            h.Human.SetAttribute(TCAttributes.Points, 3);
            h.Run(new PointCost(m).Then(new PointCost(m)).WithContext(h.Human));
            h.Run(new AnyCostAction(m, new PointCost(m), no).WithContext(h.Human));
            Assert.Equal(0, h.Human.GetAttributeValue(TCAttributes.Points, 0));
        }

        [Fact]
        public void ChainedActionRunsInOrderAndUndoesInReverse() {
            var m = h.Match;
            // The chain sends cut a then popup b. Its undo sends the popup's undo first and then
            // the cut's, both with empty text, so undo runs in reverse order.
            var chain = new ChainedAction(m, new ShowCutSceneAction(m, "a"), new ShowTutorialPopup(m, "b"));
            h.Run(chain.WithContext(h.Human));
            h.Run(chain.Undo(new Context(h.Human)));
            // The function's returned actions are run, here a popup named after the context
            // source.
            h.Run(new AnonymousAction(c => new[] { new ShowTutorialPopup(m, c.Source.Name) }, m).WithContext(h.Human));
            Assert.Equal(new[] { "cut a", "popup b", "popup ", "cut ", "popup alice" }, h.Sent.Select(s => s.Message switch {
                ShowCutScene cut => "cut " + cut.CutSceneKey, ShowPopup popup => "popup " + popup.Message?.ID, _ => "" }));
        }
    }
}
