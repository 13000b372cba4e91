/*
 * Cancels a single-account timer and hides it: when the linked set-timer action has the same timer
 * ID, it flags it canceled, cancels its pending delay, and resets that player's count of
 * consecutive timeouts.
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
    public class ClearTimerAction : Action
    {
        private AccountID AccountID;
        public TimerID TimerID;
        public SetTimerAction SetTimer;

        public ClearTimerAction(TimerID timerID, AccountID accountID, SetTimerAction setTimer, Match match) : base(match)
        {
            this.AccountID = accountID;
            this.TimerID = timerID;
            this.SetTimer = setTimer;
        }

        public override IEnumerable<Action> execute()
        {
            if (SetTimer != null && SetTimer.TimerID == TimerID)
            {
                SetTimer.canceled = true;
                // The canceled flag is set before cancelling, so the timer's continuation skips
                // its timeout work even if the delay has already ended but not yet been checked.
                if (SetTimer.cancellationTokenSource != null && !SetTimer.cancellationTokenSource.IsCancellationRequested)
                {
                    SetTimer.cancellationTokenSource.Cancel();
                }

                var player = this.Match.GetPlayerEntity(AccountID);
                if (player != null)
                {
                    player.ConsecutiveAITimeouts = 0;
                }
            }

            // HideTimer is sent whether or not the timer IDs matched.
            yield return ActionDecorators.Send(new HideTimer() { TimerID = TimerID, AccountID = AccountID }, Match);
        }
    }
}
