/*
 * Exercises presentation actions: sequence bracketing, tutorial popups and tutorial events, and
 * camera transitions. The tests check both the messages these actions send and the account each
 * one goes to. xUnit builds a new class instance for each test, so every test gets a fresh h.
 * Within one test, earlier messages stay in h.Sent, which is why assertions read Last, indexes or
 * typed lists.
 */
using System.Collections.Generic;
using System.Linq;
using lib.Soldedex.actions;
using Networking.eventtriggers.clientactions;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.context;
using Soldedex.events;
using Soldedex.messages;
using Soldedex.messages.effect;
using Soldedex.messages.sequence;
using Soldedex.networking;
using Soldedex.tutorialScripts;
using Soldedex.utils.ids;
using Xunit;
using Action = Soldedex.actions.Action;

namespace Soldedex.Tests {
    public class PresentationTests {
        readonly Harness h = new Harness();

        /// <summary>
        /// Builds a tutorial step tagged with a Level. The tests read that level back to tell which
        /// step a TutorialEvent carried.
        /// </summary>
        static TutorialAction Step(int level) {
            var step = new TutorialAction();
            step.Has(TCAttributes.Level, level);
            return step;
        }

        /// <summary>
        /// Registers step 1 for every Start event, and steps 2 and 3 for the first Draw event only.
        /// </summary>
        class Script : TutorialScript {
            public Script(Match m) : base(m) { }
            public override List<Action> innerActions() => new List<Action> { When("Start", Step(1)), WhenOnce("Draw", Step(2), Step(3)) };
        }

        [Fact]
        public void SequencesBracketTheirMessagesUnderOneID() {
            // A plain SequenceAction sends its inner EntityMoved between a start and a stop that
            // share one SequenceID.
            h.Run(new SequenceAction("Draw", h.Match, new DrawCard(h.Deck(h.Human), h.Hand(h.Human), h.Match)));
            Assert.Equal(new[] { "StartSequence", "EntityMoved", "StopSequence" }, h.Messages<GameMessage>().Select(m => m.GetType().Name));
            Assert.Equal(h.Last<StartSequence>().SequenceID, h.Last<StopSequence>().SequenceID);

            // The helper carries Level 3 and a copy of the first hand card's Points. Start and
            // Stop given h.Human go to Alice, while Start() with no player is sent with a null
            // account.
            var helper = new SequenceHelper("Attack", h.Match);
            helper.Has(TCAttributes.Level, 3);
            helper.Copy(TCAttributes.Points, h.Hand(h.Human).Children[0]);
            h.Run(helper.Start(h.Human));
            h.Run(helper.Stop(h.Human));
            h.Run(helper.Start());
            var start = h.Last<StartSequence>(Harness.Alice);
            // Points reads 1 here because the value is copied from the hand card rather than set
            // on the helper.
            Assert.Equal(("Attack", 3, 1), (start.Name, start.Attributes.GetAttribute(TCAttributes.Level.Key).Value, start.Attributes.GetAttribute(TCAttributes.Points.Key).Value));
            Assert.Equal(start.SequenceID, h.Last<StopSequence>(Harness.Alice).SequenceID);
            // The same helper reuses its SequenceID for the later broadcast Start.
            Assert.Equal(start.SequenceID, h.Last<StartSequence>().SequenceID);
            Assert.Null(h.Sent.Last().Account);

            // An achievement event wraps itself in a sequence named GeneralEvent. That sequence
            // carries the event names as a list and the player as CurrentTurnPlayer.
            h.Run(new GeneralAchievementEvent(h.Match, Harness.Alice, "won"));
            var general = h.Last<StartSequence>();
            Assert.Equal("GeneralEvent", general.Name);
            Assert.Equal(new[] { "won" }, (List<string>)general.Attributes.GetAttribute(TCAttributes.GeneralEvents.Key).Value);
            Assert.Equal(Harness.Alice, general.Attributes.GetAttribute(TCAttributes.CurrentTurnPlayer.Key).Value);
            Assert.Equal("GeneralEvent", h.Last<StopSequence>().Name);
        }

        [Fact]
        public void TutorialMessagesReachTheirPlayersAndScriptsEmitThemWhenTheirEventFires() {
            var popup = new ShowTutorialPopup(h.Match, "tip", "Title");
            h.Run(popup);
            // Undoing the popup sends a second ShowPopup with the same Handle, null text and
            // title, and Blocking true.
            h.Run(popup.Undo(new Context(h.Human)));
            var (open, close) = (h.Messages<ShowPopup>()[0], h.Messages<ShowPopup>()[1]);
            Assert.Equal(("tip", "Title", false), (open.Message.ID, open.Title.ID, open.Blocking));
            Assert.Equal((null, null, open.Handle, true), (close.Message, close.Title, close.Handle, close.Blocking));

            // An event given a player goes to that account, while the list form with no player is
            // sent with a null account.
            h.Run(new EmitTutorialEvent(h.Match, Step(7), h.Human));
            h.Run(new EmitTutorialEvent(h.Match, new List<TutorialAction> { Step(8), Step(9) }));
            // Start, Draw, Start, Draw yields step 1, then steps 2 and 3 as separate events, then
            // step 1 again. The second Draw sends nothing because its When was the once-only kind.
            h.Run(new Script(h.Match).GetAction());
            foreach (var name in new[] { "Start", "Draw", "Start", "Draw" }) {
                h.Run(new FireEvent(new Event(name), h.Match));
            }
            var events = h.Sent.Where(s => s.Message is TutorialEvent).Select(s => (s.Account,
                string.Join(",", ((TutorialEvent)s.Message).tutorialActions.Select(a => a.GetAttribute(TCAttributes.Level.Key).Value))));
            Assert.Equal(new[] { (Harness.Alice, "7"), (null, "8,9"), (null, "1"), (null, "2"), (null, "3"), (null, "1") }, events);
        }

        [Fact]
        public void CameraHelperKeepsTheLastKeyAndPlayer() {
            // The helper remembers the last key and player. TransitionIn repeats them,
            // TransitionTo without a player keeps the previous player, and TransitionOut sends
            // EnvDrag with no player.
            var camera = new CameraHelper("board");
            foreach (var transition in new[] { camera.TransitionIn(h.Match), camera.TransitionTo("hand", Harness.Alice, h.Match),
                         camera.TransitionIn(h.Match), camera.TransitionTo("deck", h.Match), camera.TransitionOut(h.Match) }) {
                h.Run(transition);
            }
            Assert.Equal(new[] { ("board", (AccountID)null), ("hand", Harness.Alice), ("hand", Harness.Alice), ("deck", Harness.Alice), ("EnvDrag", null) },
                h.Messages<EffectPlayed>().Select(e => (CameraTransitionEffect)e.EffectMessage).Select(c => (c.CameraID, c.PlayerID)));
        }
    }
}
