/*
 * What a client writes back to the match: every answer names the counter of its selection.
 * SelectionFinished tells the selecting player that the match took the answer.
 */
using JsonFx.Json;
using Networking.selection.targetresponse;
using Soldedex.messages;
using Soldedex.utils.ids;

namespace Networking.selection.messages.outgoing {
    public interface ISelectionCounter {
        int GetCounter();
    }

    public class SelectionFinished : GameMessage {
    }

    /// <summary>
    /// The targets picked for one source of a SelectionWithTargetsRequired.
    /// </summary>
    public class SelectionWithTargets : ISelectionCounter {
        [JsonName("gameID")] public GameID GameID;
        [JsonName("counter")] public int Counter;
        [JsonName("selection")] public EntityIDTargetResponses selection;

        public SelectionWithTargets(SelectionMessage message, EntityID entityID, TargetResponse[] targetResponses) {
            GameID = message.GameID;
            Counter = message.Counter;
            selection = new EntityIDTargetResponses(entityID, targetResponses);
        }

        public int GetCounter() {
            return Counter;
        }
    }

    public class EntityIDTargetResponses {
        [JsonName("entityID")] public EntityID entityID;
        [JsonName("targetResponses")] public TargetResponse[] targetResponses;

        public EntityIDTargetResponses(EntityID entityID, TargetResponse[] targetResponses) {
            this.entityID = entityID;
            this.targetResponses = targetResponses;
        }
    }
}
