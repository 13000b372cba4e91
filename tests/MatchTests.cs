/*
 * Runs a three-step setup sequence after saving the initial state and checks the messages that
 * were sent, in order. It also checks that the human's saved display history equals everything
 * sent, and that the bot, saved with IsHuman false, gets no player state.
 */
using System.Collections.Generic;
using System.Linq;
using Networking.eventtriggers.clientactions;
using Soldedex.actions;
using Soldedex.messages;
using Soldedex.messages.sequence;
using Xunit;

namespace Soldedex.Tests {
    public class MatchTests {
        [Fact]
        public void RunningAMatchDispatchesItsMessagesAndRecordsThemForHumans() {
            var h = new Harness();
            var state = new SerializeGameState(h.Match.Playmat, new[] { Harness.Alice, Harness.BotID }, h.Match).GetState();
            h.Match.SaveInitialState(Harness.Alice, state, new List<PlayerInfoSaveData> {
                new PlayerInfoSaveData { AccountID = Harness.Alice, IsHuman = true },
                new PlayerInfoSaveData { AccountID = Harness.BotID, IsHuman = false } });

            // The shuffle, draw and popup each send one message, so the expected names are those
            // three between StartSequence and StopSequence.
            h.Run(new SequenceAction("Setup", h.Match, new Shuffle(h.Deck(h.Human), h.Match),
                new DrawCard(h.Deck(h.Human), h.Hand(h.Human), h.Match), new ShowTutorialPopup(h.Match, "hello")));

            Assert.Single(h.Hand(h.Human).Children);
            Assert.IsType<SequenceMessage>(h.Sent[0].Message);
            Assert.Equal(new[] { "StartSequence", "Shuffled", "EntityMoved", "ShowPopup", "StopSequence" },
                h.Messages<object>().Select(m => m.GetType().Name));
            // Index 3 is the popup because it follows StartSequence, Shuffled and EntityMoved.
            Assert.IsType<ShowPopup>(h.Sent[3].Message);
            var history = h.Match.SaveData.playerStates[Harness.Alice].displayActions;
            // Every sent message appears in Alice's displayActions, in the same order.
            Assert.Equal(h.Sent.Select(s => s.Message), history);
            Assert.False(h.Match.SaveData.playerStates.ContainsKey(Harness.BotID));
        }
    }
}
