/*
 * Payable when any child is, yet execute still yields every child. With no children it is never
 * payable, because Any returns false.
 */
using System.Linq;
using Soldedex.context;

namespace Soldedex.actions {
  public class AnyCostAction : CompositeCostAction {
    public AnyCostAction(Match m, params CostAction[] children) : base(m, children) {
    }

    public override bool CanBePaid(Context context) {
      return children.Any(a => { return a.CanBePaid(context); });
    }
  }
}
