/*
 * Marker that MessageAction yields after sending a selection it must wait for. It carries the
 * player and the selection counter that identifies the expected response, and its own execute
 * yields nothing.
 */
using System.Collections.Generic;
using Soldedex;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;

namespace Soldedex.actions {
  public class WaitForResponseAction : Action {
    public readonly PlayerEntity PlayerEntity;
    public readonly int Counter;

    public WaitForResponseAction(PlayerEntity playerEntity, int counter, Match m) : base(m) {
      this.PlayerEntity = playerEntity;
      this.Counter = counter;
    }

    public override IEnumerable<Action> execute() {
      yield break;
    }

    public override string ToString() {
      return $"[WaitForResponseAction] PlayerEntity {PlayerEntity.AccountID}, Counter {Counter}";
    }
  }
}
