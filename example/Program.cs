/*
 * The library's example: a human and an AI player shuffle their decks and draw three cards, then
 * each picks a card from its hand to play on the playmat. The human's pick is the hand index given
 * as the first argument, written back as a client would; the AI picks by itself. Every message
 * the players get is printed as one line of JSON; the human resigns at the end.
 */
using System;
using System.Linq;
using System.Threading;
using Example;
using Networking.selection.messages;
using Networking.selection.messages.outgoing;
using Networking.selection.targetinformation;
using Networking.selection.targetresponse;
using Soldedex;
using Soldedex.actions;
using Soldedex.context.targetpickers;
using Soldedex.entities;
using Soldedex.json;
using Soldedex.utils.ids;
using Action = Soldedex.actions.Action;

var index = args.Length > 0 ? int.Parse(args[0]) : 0;
var human = new AccountID("alice");
var bot = new AccountID("bot");
var init = new MatchInitData(new GameID("example"));
init.AddPlayer(new PlayerMatchInitData { accountID = human, isHuman = true });
init.AddPlayer(new PlayerMatchInitData { accountID = bot, isHuman = false });

var match = new CardMatch();
match.Configure(init);
match.Setup(5);
match.SetMessageDispatcher((account, message) => Console.WriteLine($"{account?.ToString() ?? "everyone"} {JSON.ToJSON(message)}"));

var players = new[] { match.GetPlayerEntity(human), match.GetPlayerEntity(bot) };
var setup = players.SelectMany(p => new Action[] { new Shuffle(p.GetChild("deck"), match) }
    .Concat(Enumerable.Range(0, 3).Select(_ => new DrawCard(p.GetChild("deck"), p.GetChild("hand"), match))));
match.Run(MatchThread.MAIN_THREAD, new SequenceAction("Setup", match, setup));

var done = new ManualResetEventSlim();
var picks = players.Select(p => new SelectedFrom(p.GetChild("hand"), match).WithTargetContext(p).PickingFor(new Move(match.Playmat, match)))
    .Append<Action>(new AnonymousAction(_ => done.Set(), match));
match.Run(MatchThread.MAIN_THREAD, picks.AsAction(match));

Console.WriteLine($"alice's hand: {string.Join(", ", players[0].GetChild("hand").Children.Select(c => c.EntityName))}; she plays index {index}");
// The client answers the selection it was sent.
var request = (SelectionWithTargetsRequired)match.LastSelectionMessage;
var offer = request.TargetMap.First();
var card = ((EntityListTargetInformation)offer.Value[0]).ValidTargets[index];
match.Write(new SelectionWithTargets(request, offer.Key, new TargetResponse[] { new EntityListTargetResponse(new[] { card }) }), human);

if (!done.Wait(TimeSpan.FromSeconds(10))) {
    Console.Error.WriteLine("the AI did not answer");
    return 1;
}
foreach (var played in match.Playmat.Children.Where(e => !(e is PlayerEntity))) {
    Console.WriteLine($"{played.OwningPlayer.AccountID} played {played.EntityName}");
}
match.Write(new System.Collections.Generic.Dictionary<string, object> { ["name"] = "ResignPBMGame" }, human);
return 0;
