/*
 * A game message goes to players wrapped in a SequenceMessage; StartSequence and StopSequence
 * bracket the messages of one named sequence.
 */
using JsonFx.Json;
using Soldedex.attributes;
using Soldedex.json.events;
using Soldedex.utils.ids;

namespace Soldedex.messages.sequence {
    public class SequenceMessage : DWDEvent {
        [JsonName("sequenceID")] public SequenceID SequenceID;
        [JsonName("msg")] public GameMessage Msg;

        public SequenceMessage(SequenceID sequenceID, GameMessage msg) {
            SequenceID = sequenceID;
            Msg = msg;
        }
    }

    public class StartSequence : GameMessage {
        [JsonName("sequenceID")] public SequenceID SequenceID;
        [JsonName("name")] public string Name;
        [JsonName("attributes")] public MutableAttributes Attributes;
    }

    public class StopSequence : GameMessage {
        [JsonName("sequenceID")] public SequenceID SequenceID;
        [JsonName("name")] public string Name;
    }
}
