/*
 * Cost that is always payable and does nothing when paid.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.entities;

namespace Soldedex.actions {
  public class NoCostAction : CostAction {
    public NoCostAction(Match m) : base(m) {
    }

    public override bool CanBePaid(Context context) {
      return true;
    }

    public override IEnumerable<Action> execute() {
      yield break;
    }
  }
}
