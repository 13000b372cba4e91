/*
 * Clears one account's share of a simultaneous timer: it takes the timer and account IDs from a
 * ClearSimultaneousTimer message and, only when the given set-timer action exists and has the same
 * timer ID, runs that action's per-account clear as a child action.
 */
using Soldedex.context;
using Soldedex.events;
using Soldedex.messages.timer;
using Soldedex.utils.ids;
using Networking.selection.messages;
using System;
using System.Collections.Generic;

namespace Soldedex.actions.timers
{
    public class ClearSimultaneousTimerAction : Action
    {
        public TimerID TimerID;
        public SetSimultaneousTimerAction SetSimultaneousTimer;
        public AccountID AccountID;

        public ClearSimultaneousTimerAction(ClearSimultaneousTimer clearTimer, SetSimultaneousTimerAction setTimer, Match match) : base(match)
        {
            TimerID = clearTimer.TimerID;
            SetSimultaneousTimer = setTimer;
            AccountID = clearTimer.AccountID;
        }

        public override IEnumerable<Action> execute()
        {
            if (SetSimultaneousTimer != null && SetSimultaneousTimer.TimerID == TimerID)
                yield return ActionDecorators.AsAction(SetSimultaneousTimer.ClearTimerForAccount(AccountID), Match);
        }
    }
}
