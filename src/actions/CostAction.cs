/*
 * Base for costs, which are actions that also report whether they can be paid in a given context.
 * Then joins two costs into one composite.
 */
using Soldedex.context;
using Soldedex.entities;

namespace Soldedex.actions {
  public abstract class CostAction : Action {
    public CostAction(Match m) : base(m) {
    }

    public abstract bool CanBePaid(Context context);

    public CostAction Then(CostAction next) {
      return new CompositeCostAction(this.Match, this, next);
    }
  }
}
