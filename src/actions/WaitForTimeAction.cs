/*
 * Marker action holding a timer ID and a duration in seconds. Its execute yields nothing, so the
 * wait depends on code that reads these fields.
 */
using System.Collections.Generic;
using Soldedex.utils.ids;

namespace Soldedex.actions {
  public class WaitForTimeAction : Action {
    public readonly float Seconds;
    public readonly TimerID TimerID;

    public WaitForTimeAction(TimerID timerID, float seconds, Match m) : base(m) {
      TimerID = timerID;
      Seconds = seconds;
    }

    public override IEnumerable<Action> execute() {
      yield break;
    }
  }
}
