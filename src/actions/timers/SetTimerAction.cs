/*
 * Runs a timer for one account's pending selection: execute shows the timer, starts a background
 * delay of Wait seconds plus buffer, and yields a WaitForTimeAction. ClearTimerAction stops it
 * through the public canceled flag and token source. If the delay ends uncancelled, the player's
 * timeout count rises and either an automatic selection runs for them or, after more than three in
 * a row, they resign as idle.
 */
using Soldedex.context;
using Soldedex.messages.timer;
using Utils.commands;
using Soldedex.utils.ids;
using Networking.selection.messages;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Soldedex.actions.timers
{
    public class SetTimerAction : Action
    {
        private SelectionMessage Message;
        private int Wait;
        public AccountID AccountID;
        public TimerID TimerID;
        public CancellationTokenSource cancellationTokenSource;
        private float buffer;
        public bool canceled = false;


        public SetTimerAction(TimerID timerID, SelectionMessage message, int wait, AccountID accountID, Match match) : base(match)
        {
            this.Message = message;
            this.Wait = wait;
            this.AccountID = accountID;
            this.TimerID = timerID;
        }

        public override IEnumerable<Action> execute()
        {
            yield return ActionDecorators.Send(new DisplayTimer { TimerID = this.TimerID, WaitTime = this.Wait, AccountID = this.AccountID }, Match);

            waitForTime();

            yield return new WaitForTimeAction(this.TimerID, Wait + this.buffer, this.Match);
        }

        public async void waitForTime()
        {
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                await Task.Delay(TimeSpan.FromSeconds(Wait + buffer), cancellationTokenSource.Token);

                // All three must hold, so a timer whose ID is no longer the match's current
                // TimerID does nothing when its delay ends.
                if (!canceled && !Match.MatchDisposed && Match.TimerID == TimerID)
                {
                    Match.TimerID = null;

                    var player = Match.GetPlayerEntity(this.AccountID);
                    player.ConsecutiveAITimeouts += 1;
                    if (player.ConsecutiveAITimeouts > 3)
                    {
                        Match.HandleIdleResignFromGame(this.AccountID);
                        // Returning here skips the automatic selection; the finally block still
                        // disposes the token source.
                        return;
                    }

                    CommandUtil.Execute(player.SelectFrom(Message, Match));
                }
            }
            catch (OperationCanceledException)
            {
                //a cleared timer: ignore exception and swallow it
            }
            catch (Exception e)
            {
                Logging.Debug.LogException(e);
            }
            finally
            {
                // Dispose and null happen on every exit, so ClearTimerAction's null check treats a
                // finished timer as having nothing to cancel.
                this.cancellationTokenSource.Dispose();
                this.cancellationTokenSource = null;
            }
        }
    }
}
