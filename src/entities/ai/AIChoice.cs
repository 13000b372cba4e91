/*
 * Defines ranked candidate answers for the computer opponent. Each answer holds a rank and a
 * context with the match and the pending selection, and can write its answer back to the match.
 * The entity-grouping variant sends a target list for an ability. The custom variant sends a
 * numeric choice and keeps the best-ranked response offered to it.
 */
using System;
using Soldedex.networking;
using Networking.selection.targetresponse;
using Soldedex.utils.ids;
using Networking.selection.messages;
using Networking.selection.messages.outgoing;

namespace Soldedex.entities.ai
{
    public abstract class AIChoice
    {
        public string notes;
        public int rank;
        protected AIChoiceContext context;
        public AIChoice(AIChoiceContext context, int rank)
        {
            this.context = context;
            this.rank = rank;
        }
        /// <summary>
        /// Base choices have nothing to send and throw; each subclass that can answer overrides
        /// this.
        /// </summary>
        public virtual void SendResponse() {
            throw new Exception("Nothing to send!");
        }
        public void SetRank(int value) {
            rank = value;
        }
        /// <summary>
        /// The colour comes from rank, not from num: rank at most 0 or at least 90 is gray, 1 to 19
        /// yellow, 20 to 79 orange, 80 to 89 green. For example, rank 85 gives
        /// "&lt;color=green&gt;85&lt;/color&gt;".
        /// </summary>
        public string colorNumber(int num) {
            string color = "";
            if (rank <= 0) {
                    color = "gray";
            } else if (rank < 20) {
                    color = "yellow";
            } else if (rank < 40) {
                    color = "orange";
            } else if (rank < 80) {
                    color = "orange";
            }else if (rank < 90) {
                    color = "green";
            } else {
                    color = "gray";
            }
            return $"<color={color}>{num}</color>";
        }
        public override string ToString() {
            return colorNumber(rank);
        }
    }

    public class AIChoiceEntityGrouping : AIChoice
    {
		EntityListTargetResponse response;
        readonly AbilityDefinition ability;
        public AIChoiceEntityGrouping(AbilityDefinition ability, AIChoiceContext context,  int rank) : base(context, rank) {
            this.ability = ability;
        }
        /// <summary>
        /// SetTarget supplies the response that SendResponse later wraps, so it must be called
        /// before sending.
        /// </summary>
        public void SetTarget(EntityID[] responses) {
			response = new EntityListTargetResponse(responses);
        }
        public override void SendResponse() {
            // Sends the selection with the ability's entity ID and exactly one target response.
            context.match.Write(new SelectionWithTargets(context.selection, ability.EntityID, new TargetResponse[] { response }));
        }

        public override string ToString() {
            // The label uses the ability's grandparent entity's name, so the ability must sit two
            // levels below an entity.
            Entity e = ability.Parent.Parent;
            return $"{e.Name}.{ability.Name} => {colorNumber(rank)} {notes}";
        }
    }

    public class AIChoiceCustom : AIChoice
    {
        readonly AbilityDefinition ability;
        int response;
		public readonly CustomChoiceRequired selection;
        public AIChoiceCustom(AbilityDefinition ability, AIChoiceContext context,  int rank) : base(context, rank) {
            this.ability = ability;
			// The cast throws if the context's selection is not a CustomChoiceRequired, so this
			// variant only fits custom-choice selections.
			selection = (CustomChoiceRequired)context.selection;
        }
        /// <summary>
        /// A new response replaces the current one only on a strictly higher value. From rank 10,
        /// UpdateChoice(15, 2) sets rank 15 and response 2, and a later UpdateChoice(15, 3) is
        /// ignored.
        /// </summary>
        public void UpdateChoice(int val, int res) {
            if (val > rank) {
                rank = val;
                response = res;
            }
        }
        /// <summary>
        /// Unlike UpdateChoice, this sets the response without looking at rank.
        /// </summary>
        public void SetSelection(int val) {
            response = val;
        }
        public override void SendResponse() {
            context.match.Write(new GameCustomChoice(selection.GameID, response, selection.Counter));
        }

        public override string ToString() {
            return $"{ability.Name} => {colorNumber(rank)} response:{response}";
        }
    }
}
