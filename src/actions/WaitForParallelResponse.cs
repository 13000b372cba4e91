/*
 * Marker action with no data whose execute yields nothing. Only its type tells it apart from other
 * actions.
 */
using System.Collections.Generic;
using Soldedex.messages;

namespace Soldedex.actions {
  public class WaitForParallelResponse : Action {
    public WaitForParallelResponse(Match m) : base(m) {
    }

    public override IEnumerable<Action> execute() {
      yield break;
    }

    public override string ToString() {
      return "[WaitForParallelResponse]";
    }
  }
}
