/*
 * The answer a player gives when nobody chooses for it (an AI player, or a human whose time ran
 * out): random, drawn from the match's Random, and written to the match as a client would.
 */
using System.Collections.Generic;
using System.Linq;
using Networking.selection.messages;
using Networking.selection.messages.outgoing;
using Networking.selection.targetinformation;
using Networking.selection.targetresponse;
using Soldedex.entities.ai;
using Soldedex.utils.ids;

namespace Soldedex.entities {
    public partial class PlayerEntity {
        /// <summary>
        /// Picks a random set of valid targets (as many as the selection allows, at least one where
        /// any is offered) or a random button.
        /// </summary>
        public void DefaultRandomChoice(SelectionMessage selection, AIChoiceContext context) {
            var random = context.match.Random;
            switch (selection) {
                case SelectionWithTargetsRequired targets: {
                    var source = targets.TargetMap.Keys.ElementAt(random.Next(targets.TargetMap.Count));
                    var info = (EntityListTargetInformation)targets.TargetMap[source].First();
                    var valid = new List<EntityID>(info.ValidTargets);
                    var most = info.NumberToSelect < 0 ? valid.Count : System.Math.Min(info.NumberToSelect, valid.Count);
                    var least = System.Math.Min(System.Math.Max(info.MinimumToSelect, 1), most);
                    var count = least + random.Next(most - least + 1);
                    var picked = new List<EntityID>();
                    for (var i = 0; i < count; i++) {
                        var index = random.Next(valid.Count);
                        picked.Add(valid[index]);
                        valid.RemoveAt(index);
                    }
                    context.match.Write(new SelectionWithTargets(selection, source, new TargetResponse[] { new EntityListTargetResponse(picked.ToArray()) }), AccountID);
                    break;
                }
                case CustomChoiceRequired custom:
                    context.match.Write(new GameCustomChoice(selection.GameID, random.Next(custom.Buttons.Length), selection.Counter), AccountID);
                    break;
                case ArchetypeCustomChoiceRequired custom:
                    context.match.Write(new GameCustomChoice(selection.GameID, random.Next(custom.Buttons.Count), selection.Counter), AccountID);
                    break;
            }
        }
    }
}
