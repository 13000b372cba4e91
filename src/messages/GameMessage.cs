/*
 * A message about the game, sent to players inside a SequenceMessage; MessageAction stamps the
 * match's GameID on it.
 */
using JsonFx.Json;
using Soldedex.json.events;
using Soldedex.utils.ids;

namespace Soldedex.messages {
    public abstract class GameMessage : NetworkMessageEvent {
        [JsonName("gameID")] public GameID GameID;
    }
}
