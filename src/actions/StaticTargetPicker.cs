/*
 * Its targets are fixed at construction. It sends nothing, and ParseResponse ignores the response
 * and returns those targets, so the wrapped action runs once for each of them.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.entities;

namespace Soldedex.actions {
  /**
   * This target picker provides a static set of options to the player. The
   * player doesn't actually get to choose anything, but this is basically
   * used for contests.
   */
  public class StaticTargetPicker<T> : TargetPicker<T> {
    private readonly IEnumerable<T> targets;

    public StaticTargetPicker(Match m, IEnumerable<T> targets) : base(m) {
      this.targets = targets;
    }

    public override IEnumerable<T> ParseResponse(object response) {
      return targets;
    }

    public override IEnumerable<Action> pickTargets() {
      yield break;
    }
  }
}
