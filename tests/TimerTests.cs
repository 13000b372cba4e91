/*
 * Tests how a match handles timed choices, each test building its own Harness: a timed selection
 * shows one timer, and an answer in time hides it and resets the player's timeout count. If no
 * answer comes, the timer picks for the player, and a fourth timeout in a row ends the game. A
 * timer shared by two players hides only once both have answered, and it answers for anyone who
 * does not.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Networking.selection.messages;
using Soldedex.actions;
using Soldedex.context.targetpickers;
using Soldedex.messages.sequence;
using Soldedex.messages.timer;
using Soldedex.utils.ids;
using Xunit;

namespace Soldedex.Tests {
    public class TimerTests {
        /// <summary>
        /// Asks the human to move a card from their hand onto the playmat, so each answer adds one
        /// child to the playmat, whether the player or the timer gives it.
        /// </summary>
        static void AskHuman(Harness h) {
            h.Run(new SelectedFrom(h.Hand(h.Human), h.Match).WithTargetContext(h.Human).PickingFor(new Move(h.Match.Playmat, h.Match)));
        }

        [Fact]
        public void TimedSelectionShowsATimerThatAnAnswerInTimeHides() {
            var untimed = new Harness();
            untimed.Deal(untimed.Human, 1);
            AskHuman(untimed);
            Assert.Empty(untimed.Messages<DisplayTimer>());

            var h = new Harness(turnTimer: "1");
            var cards = h.Deal(h.Human, 2);
            // A non-zero start lets the later check show that an answer in time resets the count.
            h.Human.ConsecutiveAITimeouts = 2;
            AskHuman(h);
            var shown = h.Messages<DisplayTimer>().Single();
            Assert.Equal((Harness.Alice, 1), (shown.AccountID, shown.WaitTime));
            h.Answer(h.Last<SelectionWithTargetsRequired>(), Harness.Alice, cards[1]);
            Assert.Equal(shown.TimerID, h.Messages<HideTimer>().Single().TimerID);
            Assert.Equal(0, h.Human.ConsecutiveAITimeouts);
            // Waits past the one-second limit to show that the hidden timer does not move another
            // card.
            Thread.Sleep(1300);
            Assert.Equal(new[] { cards[1] }, h.Match.Playmat.Children.Skip(2));
        }

        [Fact]
        public void TimeoutAnswersForThePlayerAndTheFourthInARowResigns() {
            var h = new Harness(turnTimer: "1");
            h.Deal(h.Human, 2);
            AskHuman(h);
            // No answer comes, so the timer picks a card: the playmat grows from two to three
            // children and the count goes from 0 to 1.
            Harness.WaitFor(() => h.Match.Playmat.Children.Count == 3);
            Assert.Equal(1, h.Human.ConsecutiveAITimeouts);
            h.Match.Write(new ClearTimer { TimerID = h.Last<DisplayTimer>().TimerID }, Harness.Alice);

            // With three timeouts already counted, the next timeout is the fourth: the game ends
            // and no card is moved.
            h.Human.ConsecutiveAITimeouts = 3;
            AskHuman(h);
            Harness.WaitFor(() => h.Messages<StopSequence>().Any(s => s.Name == "GameResults"));
            Assert.True(h.Match.forceGameOver);
            Assert.Equal(3, h.Match.Playmat.Children.Count);
        }

        [Fact]
        public void SimultaneousTimerHidesOnceAllAnswerAndAnswersForThoseWhoDoNot() {
            var h = new Harness(botIsHuman: true);
            var answered = new List<AccountID>();
            // Asks both players at once and starts one one-second timer that covers both pending
            // choices.
            void Round(ManualResetEventSlim done) {
                h.AskAtOnce(answered, done, h.Human, h.Bot);
                h.Match.Write(new SetSimultaneousTimer { TimerID = new TimerID(), Wait = 1, SelectionMessageMap = new Dictionary<AccountID, SelectionMessage> {
                    [Harness.Alice] = h.Last<CustomChoiceRequired>(Harness.Alice), [Harness.BotID] = h.Last<CustomChoiceRequired>(Harness.BotID) } });
            }
            void AnswerAs(AccountID a) => h.Match.Write(new Networking.selection.messages.GameCustomChoice(null, 0, h.Last<CustomChoiceRequired>(a).Counter), a);

            var first = new ManualResetEventSlim();
            Round(first);
            Assert.Equal(new[] { Harness.Alice, Harness.BotID }, h.Messages<DisplayTimer>().Select(d => d.AccountID));
            AnswerAs(Harness.BotID);
            // One answer out of two leaves both timers showing.
            Assert.Empty(h.Messages<HideTimer>());
            AnswerAs(Harness.Alice);
            Assert.True(first.IsSet);
            Assert.Equal(new[] { Harness.Alice, Harness.BotID }, h.Messages<HideTimer>().Select(d => d.AccountID));

            var second = new ManualResetEventSlim();
            Round(second);
            // Only Alice answers, so the two new hides come when the timer answers for the bot.
            AnswerAs(Harness.Alice);
            Assert.Equal(2, h.Messages<HideTimer>().Count);
            Assert.True(second.Wait(10000));
            Harness.WaitFor(() => h.Messages<HideTimer>().Count == 4);
            Assert.Equal(1, h.Bot.ConsecutiveAITimeouts);
            h.Match.Write(new ClearSimultaneousTimer { TimerID = h.Last<DisplayTimer>().TimerID, AccountID = Harness.BotID }, Harness.BotID);
            // The timer has already hidden, so clearing it adds no HideTimer.
            Assert.Equal(4, h.Messages<HideTimer>().Count);
            Assert.Equal(new[] { Harness.BotID, Harness.Alice, Harness.Alice, Harness.BotID }, answered);
        }
    }
}
