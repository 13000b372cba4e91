/*
 * Visual effects played on the clients, such as a camera moving to a named position.
 */
using JsonFx.Json;
using Soldedex.utils.ids;

namespace Soldedex.messages.effect {
    public class EffectPlayed : GameMessage {
        [JsonName("effectMessage")] public object EffectMessage;
    }

    public class CameraTransitionEffect {
        [JsonName("cameraID")] public string CameraID;
        [JsonName("playerID")] public AccountID PlayerID;
    }
}
