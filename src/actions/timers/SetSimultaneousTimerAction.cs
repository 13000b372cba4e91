/*
 * Runs one timer shared by several accounts, each with its own pending selection: execute shows
 * the timer to every account in the map, starts a background delay and yields a WaitForTimeAction.
 * ClearTimerForAccount records accounts that answered; once all are recorded the delay is
 * cancelled and the timer hidden for all.
 */
using Soldedex.context;
using Soldedex.entities;
using Soldedex.events;
using Soldedex.messages.timer;
using Utils.commands;
using Soldedex.utils.ids;
using Networking.selection.messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Soldedex.actions.timers
{
    public class SetSimultaneousTimerAction : Action
    {
        private SetSimultaneousTimer timerMessage;
        public TimerID TimerID;
        public CancellationTokenSource cancellationTokenSource;
        private float buffer;
        /// <summary>
        /// Accounts whose timer has been cleared, read by both the timeout path and
        /// ClearTimerForAccount.
        /// </summary>
        public List<AccountID> canceled = new List<AccountID>();


        public SetSimultaneousTimerAction(SetSimultaneousTimer message, Match match) : base(match)
        {
            this.timerMessage = message;
            this.TimerID = message.TimerID;
        }

        public override IEnumerable<Action> execute()
        {
            foreach (var kvp in timerMessage.SelectionMessageMap)
                yield return ActionDecorators.Send(new DisplayTimer { AccountID = kvp.Key, TimerID = this.TimerID, WaitTime = timerMessage.Wait }, Match);

            // The delay is started without being awaited, so execute goes on at once and the
            // timeout is handled later in the delay's continuation.
            waitForTime();

            yield return new WaitForTimeAction(this.TimerID, timerMessage.Wait + this.buffer, this.Match);
        }

        public IEnumerable<Action> ClearTimerForAccount(AccountID accountID)
        {
            canceled.Add(accountID);
            // Cancelling and hiding happen only once every account in the map is recorded; with
            // one of two accounts recorded nothing is sent.
            if (timerMessage.SelectionMessageMap.All(kvp => canceled.Contains(kvp.Key)))
            {
                if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested)
                {
                    cancellationTokenSource.Cancel();
                    foreach (var kvp in timerMessage.SelectionMessageMap)
                        yield return ActionDecorators.Send(new HideTimer { TimerID = this.TimerID, AccountID = kvp.Key }, Match);
                }
            }
        }

        public System.Collections.IEnumerator ClearTimers()
        {
            foreach (var kvp in timerMessage.SelectionMessageMap)
                yield return ActionDecorators.Send(new HideTimer() { TimerID = this.TimerID, AccountID = kvp.Key }, Match);
        }

        public async void waitForTime()
        {
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                await Task.Delay(TimeSpan.FromSeconds(timerMessage.Wait + buffer), cancellationTokenSource.Token);

                // The timeout acts only if some account is still pending, the match is not
                // disposed and the match's current timer is this one; Match.TimerID is reset
                // before acting.
                if (timerMessage.SelectionMessageMap.Any(kvp => !canceled.Contains(kvp.Key)) && !Match.MatchDisposed && Match.TimerID == TimerID)
                {
                    Match.TimerID = null;
                    foreach (var kvp in timerMessage.SelectionMessageMap)
                    {
                        if (!canceled.Contains(kvp.Key))
                        {
                            var player = Match.GetPlayerEntity(kvp.Key);
                            player.ConsecutiveAITimeouts += 1;
                            // A fourth consecutive timeout, the count going from 3 to 4, resigns
                            // the player as idle instead of making a selection for them.
                            if (player.ConsecutiveAITimeouts > 3)
                            {
                                Match.HandleIdleResignFromGame(player.AccountID);
                            }
                            else
                            {
                                CommandUtil.Execute(player.SelectFrom(kvp.Value, Match));
                            }

                        }
                    }
                    CommandUtil.Execute(ClearTimers());
                }
            }
            catch (OperationCanceledException)
            {
                // a cleared timer: swallow it
            }
            catch (Exception e)
            {
                Logging.Debug.LogException(e);
            }
            finally
            {
                // The source is disposed and nulled on every exit, which is how
                // ClearTimerForAccount's null check sees that no delay is pending.
                cancellationTokenSource.Dispose();
                cancellationTokenSource = null;
            }
        }
    }
}
