/*
 * Cost with a fixed outcome: it can be paid exactly when the constructor flag is true, and paying
 * it does nothing.
 */
using System.Collections.Generic;
using Soldedex.context;
using Soldedex.entities;

namespace Soldedex.actions {
  public class BoolAction : CostAction {
    private bool val;

    public BoolAction(bool v, Match m) : base(m) {
      val = v;
    }

    public override bool CanBePaid(Context context) {
      return val;
    }

    public override IEnumerable<Action> execute() {
      yield break;
    }
  }
}
