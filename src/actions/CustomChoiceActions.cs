/*
 * Resolves a player's custom choice: it tells the source's owning player that selection is
 * finished, reads an integer index from the context target, and runs the matching action from the
 * list with this action's context.
 */
using Soldedex.context;
using Soldedex.entities;
using Networking.selection.messages.outgoing;
using System.Collections.Generic;

namespace Soldedex.actions
{
    /// <summary>
    /// Selects one of the provided Actions as a custom choice
    /// </summary>
    public class CustomChoiceActions : Action
    {
        readonly Action[] responses;

        public CustomChoiceActions(Match m, params Action[] responses) : base(m)
        {
            this.responses = responses;
        }

        public override IEnumerable<Action> execute()
        {
            yield return ActionDecorators.SendTo(new SelectionFinished(), Match, context.Source.OwningPlayer);
            int result = context.GetTarget<int>();
            // Any index outside 0 to Length-1, such as -1, or 3 when there are three responses,
            // runs nothing and marks this action as failed.
            if (result >= 0 && result < responses.Length)
            {
                yield return responses[result].WithContext(context);
            }
            else
            {
                this.Succeeded = false;
            }
        }
    }
}
