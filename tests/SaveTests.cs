/*
 * Covers resigning, the save callbacks, and a save that goes to JSON and is resumed in a new
 * match. Resign is tried three ways: a dictionary message, a typed object with the same name, and
 * a direct call. Each way must set forceGameOver and end with a GameResults sequence. The save
 * test installs callbacks that only append strings, so the saves list shows which callback each
 * Match call reached, with what data, and in what order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Example;
using Soldedex.actions;
using Soldedex.context.targetpickers;
using Soldedex.entities;
using Soldedex.json;
using Soldedex.json.events;
using Soldedex.messages;
using Soldedex.messages.sequence;
using Soldedex.utils.ids;
using Xunit;

namespace Soldedex.Tests {
    public class SaveTests {
        /// <summary>
        /// Carries no data; writing it resigns just as the dictionary with that name does.
        /// </summary>
        class ResignPBMGame { }

        [Fact]
        public void ResignClearsTheMatchThreadAndRunsTheResults() {
            var resigns = new Action<Match>[] {
                m => m.Write(new Dictionary<string, object> { ["name"] = "ResignPBMGame" }, Harness.Alice),
                m => m.Write(new ResignPBMGame(), Harness.Alice),
                m => m.Resign() };
            foreach (var resign in resigns) {
                var h = new Harness();
                var cards = h.Deal(h.Human, 1);
                // A selection is left open first, so the test can show that resigning ends it.
                h.Run(new SelectedFrom(cards, h.Match).WithTargetContext(h.Human).PickingFor(new Move(h.Match.Playmat, h.Match)));
                var request = h.Last<Networking.selection.messages.SelectionWithTargetsRequired>();
                resign(h.Match);
                Assert.True(h.Match.forceGameOver);
                Assert.Equal("GameResults", h.Last<StopSequence>().Name);
                h.Answer(request, Harness.Alice, cards[0]);
                // Answering the stale request after the resign moves nothing, and the card stays
                // in the hand.
                Assert.Equal(cards, h.Hand(h.Human).Children);
            }
        }

        [Fact]
        public void SavesHandTheCallbacksTheMatchState() {
            var h = new Harness();
            var saves = new List<string>();
            h.Match.SetWriteNewSaveData(d => { saves.Add($"new {d.activePlayer} {d.turnNumber}"); return Task.CompletedTask; });
            h.Match.SetWriteSaveData((d, start) => { saves.Add($"turn {d.activePlayer} {d.turnNumber} {start}"); return Task.CompletedTask; });
            h.Match.SetWriteSimultaneousSaveData((d, done, waiting) => { saves.Add($"simultaneous {done} {string.Join(",", waiting)} {d.activePlayer}"); return Task.CompletedTask; });
            h.Match.SetWritePlayerResignedState((s, a) => { saves.Add($"resigned {a}"); return Task.CompletedTask; });
            h.Match.SetNotifier((m, a) => { saves.Add($"notify {a} {m}"); return Task.CompletedTask; });
            SerializedGameState State() => new SerializeGameState(h.Match.Playmat, new[] { Harness.Alice, Harness.BotID }, h.Match).GetState();
            // Only the human gets a player state, and its lastState is the very object passed in.
            var start = State();
            h.Match.SaveInitialState(Harness.Alice, start, new List<PlayerInfoSaveData> {
                new PlayerInfoSaveData { AccountID = Harness.Alice, IsHuman = true }, new PlayerInfoSaveData { AccountID = Harness.BotID } });
            var alice = h.Match.SaveData.playerStates[Harness.Alice];
            Assert.Equal(new[] { Harness.Alice }, h.Match.SaveData.playerStates.Keys);
            Assert.Same(start, alice.lastState);

            // The sequence also serializes a state and sends a StartSequence to the bot. Only one
            // SerializedGameState message results, and Alice records just the start, the move and
            // the stop.
            h.Run(new SequenceAction("Deal", h.Match, new DrawCard(h.Deck(h.Human), h.Hand(h.Human), h.Match),
                new SerializeGameState(h.Match.Playmat, new[] { Harness.Alice }, h.Match), new StartSequence().SendTo(h.Match, h.Bot)));
            Assert.Single(h.Messages<SerializedGameState>());
            Assert.Equal(new[] { "StartSequence", "EntityMoved", "StopSequence" },
                alice.displayActions.Select(m => ((SequenceMessage)m).Msg.GetType().Name));

            var turn = State();
            // With clearDisplayActions false, the three actions and the old lastState are kept.
            // With true, the actions are cleared and both lastState and currentState become turn.
            h.Match.SavePlayerTurn(Harness.Alice, Harness.BotID, turn, 2, clearDisplayActions: false);
            Assert.Equal(3, alice.displayActions.Count);
            Assert.Same(start, alice.lastState);
            h.Match.SavePlayerTurn(Harness.Alice, Harness.BotID, turn, 2, true);
            Assert.Empty(alice.displayActions);
            Assert.Same(turn, alice.lastState);
            Assert.Same(turn, h.Match.SaveData.currentState);
            // Passing a null done player resets Alice's lastState to start, and the callback
            // prints the null as an empty field.
            h.Match.SaveSimultaneousPlayers(null, new[] { Harness.BotID, Harness.Alice }, start, 3);
            Assert.Same(start, alice.lastState);
            h.Match.SetPlayerResignedState(turn, Harness.Alice);
            h.Match.SendNotificationToPlayer(Harness.BotID, "your turn");
            // The first entry reports turn 0 with Alice active. Later entries show the active
            // player, turn and flag that each call passed.
            Assert.Equal(new[] { "new alice 0", "turn bot 2 False", "turn bot 2 True", "simultaneous  bot,alice bot", "resigned alice", "notify bot your turn" }, saves);
        }

        [Fact]
        public void ASavedMatchReadBackFromJSONResumesInANewMatch() {
            var h = new Harness();
            // Of the two dealt cards, the second goes to the playmat, so the saved tree has cards
            // both in the hand and on the playmat.
            h.Deal(h.Human, 2)[1].MoveTo(h.Match.Playmat);
            h.Run(new SerializeGameState(h.Match.Playmat, new[] { Harness.Alice, Harness.BotID }, h.Match));
            var state = h.Messages<SerializedGameState>().Single();
            h.Match.SaveInitialState(Harness.Alice, state, new List<PlayerInfoSaveData> {
                new PlayerInfoSaveData { AccountID = Harness.Alice, IsHuman = true }, new PlayerInfoSaveData { AccountID = Harness.BotID } });
            // This StartSequence is recorded and survives the turn save, because
            // clearDisplayActions is false.
            h.Run(new StartSequence().Send(h.Match, false, false));
            h.Match.SavePlayerTurn(Harness.Alice, Harness.BotID, state, 2, clearDisplayActions: false);
            var saved = new MatchInitData(h.Match.matchInitData) { gameID = h.Match.GameID, gameState = state, saveData = h.Match.SaveData };
            var json = JSON.ToJSON(saved);

            var init = (MatchInitData)JSON.Deserialize(json, typeof(MatchInitData));
            var resumed = new CardMatch();
            // The match is rebuilt from the decoded data in three steps: Configure, then Resume
            // with the entity state, then SetSaveData.
            resumed.Configure(init);
            resumed.Resume(init.gameState);
            resumed.SetSaveData(init.saveData);
            // Each line lists a descendant's type, ID, name, owner, parent and serialized
            // attributes. Equal strings therefore mean the two trees match field by field.
            string Tree(Entity root) => string.Join("\n", root.Descendents.Select(e => $"{e.GetType().Name} {e.EntityID} {e.EntityName} " +
                $"{e.OwningPlayer?.AccountID} {e.Parent?.EntityID} {JSON.ToJSON(e.SerializeAttributes())}"));
            Assert.Equal(Tree(h.Match.Playmat), Tree(resumed.Playmat));
            Assert.Equal(h.Match.Entities.Keys.OrderBy(k => k.Value), resumed.Entities.Keys.OrderBy(k => k.Value));
            Assert.True(resumed.GetPlayerEntity(Harness.BotID).IsAI);
            Assert.Equal((2, Harness.BotID), (resumed.SaveData.turnNumber, resumed.SaveData.activePlayer));
            Assert.Equal(JSON.ToJSON(h.Match.SaveData), JSON.ToJSON(resumed.SaveData));
            var alice = resumed.SaveData.playerStates[Harness.Alice];
            Assert.Equal(new[] { "StartSequence" }, alice.displayActions.Select(m => ((SequenceMessage)m).Msg.GetType().Name));

            var sent = new List<DWDEvent>();
            // Captures what the resumed match sends, to compare it with what it records.
            resumed.SetMessageDispatcher((account, message) => sent.Add(message));
            var player = resumed.GetPlayerEntity(Harness.Alice);
            resumed.Run(MatchThread.MAIN_THREAD, new DrawCard(player.GetChild("deck"), player.GetChild("hand"), resumed));
            // One card stayed in the hand after the deal, so the draw brings the count to two.
            Assert.Equal(2, player.GetChild("hand").Children.Count);
            // Recording continues after resuming. The history is the one restored StartSequence
            // followed by every newly sent message.
            Assert.Equal(sent.Prepend(alice.displayActions[0]), alice.displayActions);
            Assert.IsType<EntityMoved>(((SequenceMessage)alice.displayActions.Last()).Msg);
        }
    }
}
