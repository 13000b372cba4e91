/*
 * Builds camera transition effects toward a named key, optionally for one player. TransitionTo
 * overwrites the stored key and player, so later calls to TransitionIn reuse them. Every effect is
 * sent as important without waiting for a response.
 */
using Soldedex.utils.ids;
using Soldedex.messages.effect;

using Soldedex.context;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.reactions;

namespace Soldedex.actions {
  public class CameraHelper {
    private string cameraKey;
    private AccountID playerID;

    public CameraHelper(string cameraKey) {
      this.cameraKey = cameraKey;
    }

    public CameraHelper(string cameraKey, AccountID playerID) {
      this.cameraKey = cameraKey;
      this.playerID = playerID;
    }

    public Action TransitionIn(Match m) {
      return doTransition(m);
    }

    public Action TransitionTo(string cameraKey, Match m) {
      this.cameraKey = cameraKey;
      return doTransition(m);
    }

    public Action TransitionTo(string cameraKey, AccountID playerID, Match m) {
      this.cameraKey = cameraKey;
      this.playerID = playerID;
      return doTransition(m);
    }

    private Action doTransition(Match m) {
      return new EffectPlayed() {
        EffectMessage = new CameraTransitionEffect() {
          CameraID = cameraKey,
          PlayerID = playerID
        }
      }.Send(m, important: true, waitForResponse: false);
    }

    /// <summary>
    /// Always targets the fixed key EnvDrag with no player, whatever key and player are stored.
    /// </summary>
    public Action TransitionOut(Match m) {
      return new EffectPlayed() {
        EffectMessage = new CameraTransitionEffect() {
          CameraID = "EnvDrag"
        }
      }.Send(m, important: true, waitForResponse: false);
    }
  }
}
