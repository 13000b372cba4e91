/*
 * Runs an ability a player chose: it reads an entity ID and queued target responses from the
 * context, looks the entity up as an ability definition, tells the source's owner selection is
 * finished, then yields the ability's cost and its action.
 */
using Soldedex.context;
using Soldedex.context.targetpickers;
using Soldedex.entities;
using Networking.selection.messages.outgoing;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class RunAbility : Action
    {
        public AbilityDefinition SelectedAbility { get; private set; }

        public RunAbility(Match m, bool runCost = true) : base(m)
        {
            this.runCost = runCost;
        }

        private bool runCost = true;

        public override IEnumerable<Action> execute()
        {
            var selection = context.GetTarget<EntityIDTargetResponses>();
            Entity entityActivated;
            // An unknown ID leaves SelectedAbility as it was; a found entity that is not an
            // AbilityDefinition sets it to null.
            if (Entities.TryGetValue(selection.entityID, out entityActivated))
            {
                this.SelectedAbility = entityActivated as AbilityDefinition;
            }
            yield return ActionDecorators.SendTo(new SelectionFinished(), Match, context.Source.OwningPlayer);

            var responses = new TargetResponseQueue(selection.targetResponses);
            // Passing runCost as false skips the cost, so the ability's action runs without
            // payment.
            if (runCost)
            {
                yield return SelectedAbility.Cost(Match, context);
            }
            yield return ActionDecorators.AsAction(SelectedAbility.Action(Match, context.WithTarget(responses)), Match);
        }
    }
}
