/*
 * Marker that MessageAction yields when a selection is sent without waiting. It carries the player
 * and the selection counter, and its own execute yields nothing, so any effect depends on code
 * that reads these fields.
 */
using System.Collections.Generic;
using Soldedex;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;

namespace Soldedex.actions {
  /**
   * This action represents a parallel wait for response. Use WaitForResponseAction rather than this
   * if you actually want to wait for a response.
   */
  public class ParallelResponseAction : Action {
    public readonly PlayerEntity PlayerEntity;
    /// <summary>
    /// Equals the SelectionMessage.Counter that MessageAction assigned before dispatch.
    /// </summary>
    public readonly int Counter;

    public ParallelResponseAction(PlayerEntity playerEntity, int counter, Match m) : base(m) {
      this.PlayerEntity = playerEntity;
      this.Counter = counter;
    }

    public override IEnumerable<Action> execute() {
      yield break;
    }

    public override string ToString() {
      return $"[ParallelResponseAction] PlayerEntity {PlayerEntity?.AccountID}, Counter {Counter}";
    }
  }
}
