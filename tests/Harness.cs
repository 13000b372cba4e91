// A CardMatch between a human ("alice") and an AI ("bot") whose dispatched messages are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Example;
using Networking.selection.messages;
using Networking.selection.messages.outgoing;
using Networking.selection.targetresponse;
using Soldedex;
using Soldedex.actions;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.json.events;
using Soldedex.messages;
using Soldedex.messages.sequence;
using Soldedex.utils.ids;
using Soldedex.utils.localization;
using Xunit;
using Action = Soldedex.actions.Action;

namespace Soldedex.Tests {
    public class Harness {
        public readonly CardMatch Match = new CardMatch();
        public readonly List<(AccountID Account, DWDEvent Message)> Sent = new List<(AccountID, DWDEvent)>();
        public readonly PlayerEntity Human, Bot;
        public static readonly AccountID Alice = new AccountID("alice"), BotID = new AccountID("bot");

        public Harness(int seed = 1, string turnTimer = "0", bool botIsHuman = false, int cards = 3) {
            var init = new MatchInitData(new GameID("g")) { randomSeed = seed };
            init.AddPlayer(new PlayerMatchInitData { accountID = Alice, isHuman = true });
            init.AddPlayer(new PlayerMatchInitData { accountID = BotID, isHuman = botIsHuman });
            init.AddOption("turnTimer", turnTimer);
            Match.Configure(init);
            Match.Setup(cards);
            Match.SetMessageDispatcher((account, message) => { lock (Sent) Sent.Add((account, message)); });
            Human = Match.GetPlayerEntity(Alice);
            Bot = Match.GetPlayerEntity(BotID);
        }

        public Entity Hand(PlayerEntity p) => p.GetChild("hand");
        public Entity Deck(PlayerEntity p) => p.GetChild("deck");

        /// <summary>
        /// Moves the first n cards of p's deck into its hand.
        /// </summary>
        public List<Entity> Deal(PlayerEntity p, int n) {
            var cards = Deck(p).Children.Take(n).ToList();
            cards.ForEach(c => c.MoveTo(Hand(p)));
            return cards;
        }

        /// <summary>
        /// Answers a target selection as the client of account would.
        /// </summary>
        public void Answer(SelectionWithTargetsRequired request, AccountID account, params Entity[] picks) {
            Match.Write(new SelectionWithTargets(request, request.TargetMap.Keys.First(),
                new TargetResponse[] { new EntityListTargetResponse(picks.Select(e => e?.EntityID).ToArray()) }), account);
        }

        /// <summary>
        /// Asks the players at once for a one-button custom choice, as a game would with
        /// SimultaneousAction, then sets done; each answering account is added to answered.
        /// </summary>
        public void AskAtOnce(List<AccountID> answered, ManualResetEventSlim done, params PlayerEntity[] players) {
            IEnumerator<Action> Ask(PlayerEntity p) {
                var request = new CustomChoiceRequired { Buttons = new[] { new LocalizableText("ok") } };
                yield return new MessageAction(request, Match, p, false);
                while (Match.HasPendingResponse(request.Counter)) {
                    yield return new WaitForParallelResponse(Match);
                }
                if (Match.GetSelectionResponse(request.Counter) != null) answered.Add(p.AccountID);
            }
            Run(new Action[] { new SimultaneousAction(players.Select(Ask).ToList(), Match), new AnonymousAction(_ => done.Set(), Match) }.AsAction(Match));
        }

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

        public T Last<T>(AccountID to = null) => Messages<T>(to).Last();

        public static void WaitFor(Func<bool> condition, int seconds = 10) {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition()) {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// An ability whose cost and action log what they were run with.
    /// </summary>
    public class Ability : AbilityDefinition {
        public readonly List<string> Log = new List<string>();

        public Ability(Match m) : base(m, "ability") { }

        public override IEnumerable<Action> Action(Match match, Context context) {
            Log.Add("action " + context.GetTarget<Soldedex.context.targetpickers.TargetResponseQueue>().HasNext());
            yield break;
        }

        public override CostAction Cost(Match match, Context context) {
            return new CostedAction(new AnonymousAction(_ => Log.Add("cost"), match), new NoCostAction(match), match);
        }

        public override AbilityID GetAbilityID() => new AbilityID("ability");
    }

    /// <summary>
    /// Asks for an ability with targets, as a game's picker would; the targets are the answer's
    /// selection.
    /// </summary>
    public class AbilityPicker : TargetPicker<EntityIDTargetResponses> {
        public AbilityPicker(Match m) : base(m) { }

        public override IEnumerable<EntityIDTargetResponses> ParseResponse(object response) {
            if (response is SelectionWithTargets answer) {
                yield return answer.selection;
            }
        }

        public override IEnumerable<Action> pickTargets() {
            selectionCounter = Match.GetNextSelectionCounter();
            yield return new SelectionWithTargetsRequired { Counter = selectionCounter.Value }.SendTo(context, Match);
        }
    }

    [CollectionDefinition("console", DisableParallelization = true)]
    public class ConsoleCollection { }
}
