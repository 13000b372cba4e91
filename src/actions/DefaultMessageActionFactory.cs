/*
 * Default factory that wraps a network message in a MessageAction for the given player, passing
 * waitForResponse through unchanged.
 */
using System;
using Soldedex.json.events;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.triggers;
using JsonFx.Json;

namespace Soldedex.actions {
  public class DefaultMessageActionFactory : IMessageActionFactory {
    public Action Create(NetworkMessageEvent message, Match m, PlayerEntity player, bool waitForResponse) {
      return new MessageAction(message, m, player, waitForResponse);
    }
  }
}
