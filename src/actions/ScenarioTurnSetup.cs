/*
 * Schedules scripted actions for one player's turn: it yields a once-only listener that runs the
 * actions as one chain, with that player as context, on a PrePlayerTurn event whose source belongs
 * to the player while the playmat's turn attribute equals the given turn.
 */
using Soldedex.attributes;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.events;
using System.Collections.Generic;
using System.Linq;

namespace Soldedex.actions
{
    public class ScenarioTurnSetup : Action
    {

        IEnumerable<Action> actions;
        public int playerNum;
        public int turn;

        public ScenarioTurnSetup(Match m, IEnumerable<Action> actions, int playerNum, int turn) : base(m)
        {
            this.actions = actions;
            this.playerNum = playerNum;
            this.turn = turn;
        }

        public override IEnumerable<Action> execute()
        {
            PlayerEntity player = Match.GetPlayerByIndex<PlayerEntity>(this.playerNum);
            var delayAction = ActionDecorators.WhenOnce(
                new ChainedAction(Match, actions).WithContext(new Context(player)),
                new Event("PrePlayerTurn").Where(context => context.Source.OwningPlayer == player && Match.Playmat.GetAttribute(TCAttributes.OnTurn).Value == this.turn));
            yield return delayAction;
        }


    }
}
