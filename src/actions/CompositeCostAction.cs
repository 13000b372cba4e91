/*
 * A composite cost is payable only when every child is, and paying it yields the children in
 * order. With no children it is always payable, because All over an empty array returns true.
 */
using System.Collections.Generic;
using System.Linq;
using Soldedex.context;
using Soldedex.entities;

namespace Soldedex.actions {
  public class CompositeCostAction : CostAction {
    protected CostAction[] children;

    public CompositeCostAction(Match m, params CostAction[] children) : base(m) {
      this.children = children;
    }

    public override bool CanBePaid(Context context) {
      return children.All(a => a.CanBePaid(context));
    }

    public override IEnumerable<Action> execute() {
      foreach (var c in children) {
        yield return c;
      }
    }
  }
}
