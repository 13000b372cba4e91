/*
 * Runs the action only when the cost can be paid in this action's context. It yields the cost only
 * after the action reports success, so a failed action, such as a target picker that found no
 * targets, is not charged.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.entities;

namespace Soldedex.actions {
  public class CostedAction : CostAction {
    private Action action;
    private CostAction cost;

    public CostedAction(Action action, CostAction cost, Match m) : base(m) {
      this.action = action;
      this.cost = cost;
    }

    public override IEnumerable<Action> execute() {
      if (cost.CanBePaid(this.context)) {
        yield return action;
        if (action.Succeeded) {
          yield return cost;
        }
      }
    }

    public override bool CanBePaid(Context context) {
      return cost.CanBePaid(context);
    }
  }
}
