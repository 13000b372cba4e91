/*
 * Undo walks the list backwards, so the last child is undone first, and each child receives the
 * undo context.
 */
using System.Collections.Generic;
using System.Linq;
using Soldedex.context;
using Soldedex.entities;

namespace Soldedex.actions {
  /**
   * This action runs a list of actions with the same specified context in
   * order.
   */
  public class ChainedAction : Action {
    private IEnumerable<Action> actions;

    public ChainedAction(Match m, params Action[] actions) : base(m) {
      this.actions = actions;
    }

    public ChainedAction(Match m, IEnumerable<Action> actions) : base(m) {
      this.actions = actions;
    }

    public override IEnumerable<Action> execute() {
      foreach (var action in this.actions) {
        // Each child gets this chain's context through WithContext, so the chain must have a
        // context before execution, because WithContext rejects null.
        yield return action.WithContext(context);
      }
    }

    protected override IEnumerable<Action> undo(Context context) {
      // This is the LINQ Reverse, which yields the items in reverse order and leaves the stored
      // sequence as it is.
      foreach (var action in this.actions.Reverse()) {
        yield return action.Undo(context);
      }
    }
  }
}
