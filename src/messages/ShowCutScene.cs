/*
 * Client action carrying a cut-scene key, which is serialized under the JSON name cutscenekey.
 */
using JsonFx.Json;
using Networking.eventtriggers.clientactions;

namespace Soldedex.messages {
  public class ShowCutScene : ClientAction {
    [JsonName("cutscenekey")]
    public string CutSceneKey;

    public ShowCutScene(string key) {
      CutSceneKey = key;
    }
  }
}
