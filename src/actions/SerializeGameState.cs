using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;
using System.Linq;

namespace Soldedex.actions
{
    public class SerializeGameState : Action
    {
        private Entity playmat;
        private AccountID[] playerAccounts;

        public SerializeGameState(Entity playmat, System.Collections.Generic.IEnumerable<AccountID> playerAccounts, Match m) : base(m)
        {
            this.playmat = playmat;
            this.playerAccounts = playerAccounts.ToArray();
        }

        public SerializedGameState GetState()
        {
            return new SerializedGameState
            {
                Entities = playmat.Serialize(),
                PlayerAccounts = playerAccounts,
                GameOptions = new System.Collections.Generic.Dictionary<string, string>(),
                GameID = Match.GameID
            };
        }

        public override System.Collections.Generic.IEnumerable<Action> execute()
        {
            yield return ActionDecorators.Send(GetState(), Match);
        }
    }
}
