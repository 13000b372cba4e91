/*
 * Delivers a client's answer to the match's main thread when it matches a pending selection by
 * counter. The counter comes from an ISelectionCounter or from a counter key in a dictionary
 * message. A matching answer clears the current turn timer through the timer subrouters, removes
 * the answering account from the simultaneous set and resumes the main thread. An answer whose
 * counter was already consumed is treated as handled. The remaining public methods ask the main
 * thread about a counter without consuming it.
 */
namespace Soldedex.messageRouters {
	using System.Collections.Generic;
	using System.Linq;
	using Soldedex.actions.timers;
	using Soldedex.analytics;
	using Soldedex.context;
	using Soldedex.entities;
	using Soldedex.json;
	using Soldedex.messages;
	using Soldedex.messages.timer;
	using Soldedex.networking;
	using Soldedex.utils.ids;
	using Logging;
    using Networking.selection.messages.outgoing;

    /// <summary>
    /// This router handles responses to messages awaiting a response
    /// </summary>
	public class MainMessageRouter : MessageRouter {
		/// <summary>
		/// Fetched once, in the constructor, so the thread named match must already exist when the
		/// router is built.
		/// </summary>
		readonly MatchThread mainThread;

		public MainMessageRouter(Match match) : base(match) {
			mainThread = match.GetThread(MatchThread.MAIN_THREAD);
		}

		protected override bool handle(object response, string messageName, AccountID? accountID = null) {

			// Nothing is awaited, so the message is declined before its counter is read.
			if (!mainThread.HasPendingResponses()) {
				return false;
			}

			int counter;
			switch (response) {
				case ISelectionCounter s:
					counter = s.GetCounter();
					break;
				case Dictionary<string, object> message when message.ContainsKey("counter"):
					counter = (int)message["counter"];
					break;
				default:
					return false;
			}

			// Which clear message is sent depends on match.TimerType, which TimerMessageRouter
			// sets. For a plain timer, TimerID is nulled before the clear is dispatched, while a
			// simultaneous timer keeps its TimerID. Either clear runs only if the matching
			// subrouter is installed.
			if (mainThread.ConsumeCounter(counter, response)) {
				// clear non-automatic timer thread when we receive a response
				// automatic timers are cleared by the TimerThread itself
				if ((match.TimerID != null) && (match.TimerType == TimerMessageRouter.SET_TIMER_MSG_NAME) && subrouters.TryGetValue(TimerMessageRouter.CLEAR_TIMER_MSG_NAME, out var clearTimerSubrouter)) {
					var clearmsg = new ClearTimer() { GameID = match.GameID, TimerID = match.TimerID };
					match.TimerID = null;
					clearTimerSubrouter.Handle(clearmsg, TimerMessageRouter.CLEAR_TIMER_MSG_NAME, accountID);
				} else if ((match.TimerID != null) && (match.TimerType == TimerMessageRouter.SET_SIMULTANEOUS_TIMER_MSG_NAME) && subrouters.TryGetValue(TimerMessageRouter.CLEAR_SIMULTANEOUS_TIMER_MSG_NAME, out var clearSimTimerSubrouter)) {
					var clearmsg = new ClearSimultaneousTimer() { GameID = match.GameID, TimerID = match.TimerID, AccountID = accountID };
					clearSimTimerSubrouter.Handle(clearmsg, TimerMessageRouter.CLEAR_SIMULTANEOUS_TIMER_MSG_NAME, accountID);
				}

				// The account leaves the simultaneous set only after its answer was consumed, so
				// duplicate or unmatched answers leave it in place.
				if (accountID != null) {
					if (match.ActiveSimultaneousAccounts.ContainsKey(accountID)) {
						match.ActiveSimultaneousAccounts.Remove(accountID);
					}
				}

				// Resumes the main thread last, after the timer and account bookkeeping, so the
				// game continues with the timer already cleared.
				mainThread.Run();

				return true;
			}

			// A consumed counter counts as handled only when the returned list is non-null and its
			// first item is non-null. Otherwise the miss is logged and false is returned.
			var alreadyHandled = mainThread.AlreadyHandledCounter(counter);
			if (alreadyHandled != null && alreadyHandled.FirstOrDefault() != null) {
				// This response was already handled. Cancel processing
				return true;
			} else {
				Debug.LogError($"[MainMessageRouter] Trying to process message but could not find a matching response. Message: {JSON.ToJSON(response)}");
			}

			return false;
		}

		public bool HasPendingResponse(int selectionCounter) {
			return mainThread.HasPendingResponse(selectionCounter);
		}

		public PlayerEntity GetPlayerEntityForCounter(int selectionCounter) {
			return mainThread.GetPlayerEntityForCounter(selectionCounter);
		}

		public object GetSelectionResponse(int selectionCounter) {
			return mainThread.GetResponse(selectionCounter);
		}
	}
}
