// A CardMatch between a human ("alice") and an AI ("bot") whose dispatched messages are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Example;
using Networking.selection.messages;
using Soldedex;
using Soldedex.entities;
using Soldedex.json.events;
using Soldedex.messages;
using Soldedex.messages.sequence;
using Soldedex.utils.ids;
using Xunit;
using Action = Soldedex.actions.Action;

namespace Soldedex.Tests {
    public class Harness {
        public readonly CardMatch Match = new CardMatch();
        public readonly List<(AccountID Account, DWDEvent Message)> Sent = new List<(AccountID, DWDEvent)>();
        public readonly PlayerEntity Human, Bot;
        public static readonly AccountID Alice = new AccountID("alice"), BotID = new AccountID("bot");

        public Harness(int seed = 1, string turnTimer = "0", int cards = 3) {
            var init = new MatchInitData(new GameID("g")) { randomSeed = seed };
            init.AddPlayer(new PlayerMatchInitData { accountID = Alice, isHuman = true });
            init.AddPlayer(new PlayerMatchInitData { accountID = BotID, isHuman = false });
            init.AddOption("turnTimer", turnTimer);
            Match.Configure(init);
            Match.Setup(cards);
            Match.SetMessageDispatcher((account, message) => { lock (Sent) Sent.Add((account, message)); });
            Human = Match.GetPlayerEntity(Alice);
            Bot = Match.GetPlayerEntity(BotID);
        }

        public Entity Hand(PlayerEntity p) => p.GetChild("hand");
        public Entity Deck(PlayerEntity p) => p.GetChild("deck");

        public void Run(Action action) => Match.Run(MatchThread.MAIN_THREAD, action);

        /// <summary>
        /// The messages of type T sent so far, unwrapped from their SequenceMessage.
        /// </summary>
        public List<T> Messages<T>(AccountID to = null) {
            lock (Sent) {
                return Sent.Where(s => to == null || s.Account == to)
                    .Select(s => s.Message is SequenceMessage sm ? sm.Msg : (object)s.Message).OfType<T>().ToList();
            }
        }

        public T Last<T>() where T : SelectionMessage => Messages<T>().Last();

        public static void WaitFor(Func<bool> condition, int seconds = 10) {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition()) {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(10);
            }
        }
    }
}
