/*
 * A minimal game on the engine: a playmat, players by account, each with a deck and a hand of
 * cards that carry Points. The option "turnTimer" (seconds) turns timers on.
 */
using System.Collections.Generic;
using Networking.selection.messages;
using Soldedex;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;
using Action = Soldedex.actions.Action;

namespace Example {
    public class CardMatch : Match {
        readonly Dictionary<AccountID, PlayerEntity> players = new Dictionary<AccountID, PlayerEntity>();
        readonly List<PlayerEntity> order = new List<PlayerEntity>();

        public override void Configure(MatchInitData mid) {
            base.Configure(mid);
            UseTimers = TurnTimer > 0;
        }

        int TurnTimer => int.Parse(matchInitData.ValueForOption("turnTimer", "0"));

        /// <summary>
        /// A new match: each player of the init data with a deck of cards 1 to cards and an empty
        /// hand, under one playmat.
        /// </summary>
        public void Setup(int cards) {
            Playmat = new Pile(this, "playmat");
            foreach (var init in matchInitData.players) {
                var player = new PlayerEntity(this, init.accountID, init.accountID.ToString());
                player.Has(TCAttributes.IsAIPlayer, !init.isHuman);
                player.MoveTo(Playmat);
                AddPlayer(player);
                var deck = new Pile(this, "deck", player);
                new Pile(this, "hand", player);
                for (var i = 1; i <= cards; i++) {
                    var card = new Entity(this, player, null, "card-" + i);
                    card.Has(TCAttributes.Points, i);
                    card.MoveTo(deck);
                }
            }
        }

        /// <summary>
        /// A resumed match: the playmat's tree rebuilt from a saved state.
        /// </summary>
        public void Resume(SerializedGameState state) {
            Playmat = CreateEntity(state.Entities, this, null);
        }

        public override Entity CreateEntity(SerializedEntity se, Match m, Entity parent) {
            if (se.Attributes.GetAttribute(TCAttributes.IsAIPlayer.Key) != null) {
                var player = new PlayerEntity(se, m, parent);
                AddPlayer(player);
                return player;
            }
            return se.Attributes.GetAttribute(TCAttributes.Points.Key) != null ? new Entity(se, m, parent) : new Pile(se, m, parent);
        }

        public override Action GetGameResults() {
            return new SequenceAction("GameResults", this);
        }

        public override void HandleResignGame() {
            forceGameOver = true;
        }

        public override void HandleIdleResignFromGame(AccountID accountID) {
            Resign();
        }

        public override Action GetPreAIDecisionAction(SelectionMessage selection) {
            return new NoopAction(this);
        }

        public override int GetTimerForSelection(PlayerEntity player, SelectionMessage message) {
            return TurnTimer;
        }

        public override PlayerEntity GetPlayerEntity(AccountID accountID) {
            players.TryGetValue(accountID, out var player);
            return player;
        }

        public override T GetPlayerByIndex<T>(int index) {
            return (T)order[index];
        }

        public override void AddPlayer(PlayerEntity player) {
            players[player.AccountID] = player;
            order.Add(player);
        }
    }
}
