/*
 * Sends a message to a player and, for selections, sets up collection of the answer. For a human
 * player or no player, the message goes over the network, wrapped in a SequenceMessage when it is
 * a game message. For an AI player, the AI chooses at once from a JSON round-tripped copy. A
 * selection always gets a counter and ends with a wait action keyed on that counter.
 */
using System;
using System.Collections.Generic;
using Soldedex;
using Soldedex.attributes;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.messages.timer;
using Soldedex.reactions;
using JsonFx.Json;
using Networking.selection.messages;
using Utils;
using Utils.commands;
using Soldedex.utils.ids;
using Soldedex.json.events;
using Soldedex.context;
using Soldedex.entities.ai;
using Soldedex.json;

namespace Soldedex.actions {
  /**
   * This action automatically sends its message to the player and then waits
   * for the response.
   */
  public class MessageAction : Action {
    public readonly PlayerEntity player;
    public readonly NetworkMessageEvent message;
    readonly bool waitForResponse;

    public MessageAction(NetworkMessageEvent message, Match m, PlayerEntity player = null,
      bool waitForResponse = true) : base(m) {
      this.player = player;
      this.message = message;
      this.waitForResponse = waitForResponse;
    }

    /// <summary>
    /// Serializes the message to JSON and parses it back, so the AI receives an object rebuilt from
    /// the serialized form rather than the instance being dispatched.
    /// </summary>
    object Sanitize(object message) {
      return JSON.Deserialize(JSON.ToJSON(message, false), null);
    }

    public override IEnumerable<Action> execute() {
      GameMessage gameMessage = message as GameMessage;
      SelectionMessage selectionMessage = message as SelectionMessage;

      if (gameMessage != null) {
        gameMessage.GameID = Match.GameID;
      }

      // A null player takes the human path, so the message is dispatched with a null account.
      if (player == null || !player.IsAI) {
        var account = player?.AccountID;
        if (selectionMessage != null) {
          // A counter of 0 means none has been assigned yet. A nonzero counter set by the caller
          // is kept as it is.
          if (selectionMessage.Counter == 0) {
            selectionMessage.Counter = Match.GetNextSelectionCounter();
          }

          // A timer is set only when there is an account, the player is human, the match uses
          // timers and the caller will wait for the answer.
          if (account != null && !player.IsAI && Match.UseTimers && waitForResponse) {
            // Send timer message to the specific player
            Match.Write(new SetTimer() {
              TimerID = new TimerID(),
              AccountID = account,
              SelectionMessage = selectionMessage,
              Wait = Match.GetTimerForSelection(player, selectionMessage)
            });
          }

          // a hook for app specific behavior
          yield return Match.PreProcessPlayerChoice(selectionMessage);

          // a hook for app specific behavior on a player basis
          yield return Match.PreProcessPlayerChoiceWithPlayer(selectionMessage, player);
        }

        // Messages that are not game messages go out unchanged. Game messages are wrapped in a
        // SequenceMessage whose first argument is null.
        DWDEvent msg = gameMessage == null ? message : new Soldedex.messages.sequence.SequenceMessage(null, gameMessage);
        Match.DispatchMessage(account, msg);
      }
      else if (selectionMessage != null) {
        if (selectionMessage.Counter == 0) {
          selectionMessage.Counter = Match.GetNextSelectionCounter();
        }

        yield return Match.GetPreAIDecisionAction(selectionMessage);

        yield return player.GetPlayerPreAIDecisionAction(selectionMessage);

        // Execute immediately because we already have a snapshot of the board
        CommandUtil.Execute(player.SelectFrom(Sanitize(message) as SelectionMessage, Match));
      }

      // Both branches end here, so every selection yields a wait marker carrying the counter
      // assigned above. The marker is a WaitForResponseAction when waiting and a
      // ParallelResponseAction otherwise.
      if (selectionMessage != null) {
        if (waitForResponse) {
          yield return new WaitForResponseAction(player, selectionMessage.Counter, Match);
        }
        else {
          yield return new ParallelResponseAction(player, selectionMessage.Counter, Match);
        }
      }
    }
  }
}
