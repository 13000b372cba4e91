/*
 * Snapshots the game as a SerializedGameState holding the playmat's serialized entities, the
 * player accounts, an empty options map and the match's game ID, and yields a broadcast of it;
 * GetState can also be called on its own.
 */
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;
using System.Collections.Generic;
using System.Linq;

namespace Soldedex.actions
{
    public class SerializeGameState : Action
    {
        private Entity playmat;
        private AccountID[] playerAccounts;

        public SerializeGameState(Entity playmat, IEnumerable<AccountID> playerAccounts, Match m) : base(m)
        {
            this.playmat = playmat;
            // The accounts are copied into an array at construction, so later changes to the
            // passed sequence are not seen.
            this.playerAccounts = playerAccounts.ToArray();
        }

        public SerializedGameState GetState()
        {
            return new SerializedGameState
            {
                Entities = playmat.Serialize(),
                PlayerAccounts = playerAccounts,
                GameOptions = new Dictionary<string, string>(),
                GameID = Match.GameID
            };
        }

        public override IEnumerable<Action> execute()
        {
            yield return ActionDecorators.Send(GetState(), Match);
        }
    }
}
