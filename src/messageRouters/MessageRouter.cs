/*
 * Routes incoming client messages by name through a tree of routers. Handle first looks for a
 * subrouter installed under the message name and passes the message to it under the same name;
 * only when none is installed does the router's own handle run. ResignMatchRouter answers
 * resignations. TimerMessageRouter turns timer set and clear messages into actions on the timer
 * thread and records the current timer on the match, so the main router can clear it later. A
 * false return means the message was not handled.
 */
namespace Soldedex.messageRouters {
	using System.Collections.Generic;
	using Soldedex.actions.timers;
	using Soldedex.context;
	using Soldedex.entities;
	using Soldedex.json;
	using Soldedex.messages;
	using Soldedex.messages.timer;
	using Soldedex.utils.ids;
	using Logging;

    /// <summary>
    /// A message router is responsible for routing incoming messages once their response is received from the client to the corresponding thread.
    /// </summary>
	public abstract class MessageRouter {
		protected readonly Match match;
		protected readonly Dictionary<string, MessageRouter> subrouters = new Dictionary<string, MessageRouter>();
		protected MessageRouter(Match match) {
			this.match = match;
		}

		protected abstract bool handle(object response, string messageName, AccountID accountID = null);

		public bool Handle(object response, string messageName, AccountID accountID = null) {
			// The subrouter gets the same name and repeats this lookup in its own table, so
			// routers can nest. Once a subrouter is found, the parent's handle is never called for
			// that message.
			if (subrouters.TryGetValue(messageName, out var subrouter)) {
				return subrouter.Handle(response, messageName, accountID);
			} else {
				return this.handle(response, messageName, accountID);
			}
		}

		/// <summary>
		/// Dictionary.Add throws if a subrouter is already installed under that name, so each name
		/// maps to at most one subrouter.
		/// </summary>
		public void InstallSubrouter(string messageName, MessageRouter subrouter) {
			subrouters.Add(messageName, subrouter);
		}
	}

	public class ResignMatchRouter : MessageRouter {

		public ResignMatchRouter(Match match) : base(match) { }

		/// <summary>
		/// Only the exact name ResignPBMGame resigns the match; the response body is ignored.
		/// </summary>
		protected override bool handle(object response, string messageName, AccountID accountID = null) {
			if (messageName == "ResignPBMGame") {
				match.Resign();
				return true;
			}
			return false;
		}
	}

    /// <summary>
    /// This router handles messages coming in from timer messages.
    /// </summary>
	public class TimerMessageRouter : MessageRouter {
		/// <summary>
		/// timerThread is looked up on the first message rather than in the constructor.
		/// currentTimer and currentSimTimer keep the latest set timers, so a later clear can be
		/// tied to them.
		/// </summary>
		MatchThread timerThread;
		SetTimerAction currentTimer;
		SetSimultaneousTimerAction currentSimTimer;

		public const string CLEAR_TIMER_MSG_NAME = "ClearTimer";
		public const string SET_TIMER_MSG_NAME = "SetTimer";
		public const string SET_SIMULTANEOUS_TIMER_MSG_NAME = "SetSimultaneousTimer";
		public const string CLEAR_SIMULTANEOUS_TIMER_MSG_NAME = "ClearSimultaneousTimer";

		public TimerMessageRouter(Match m) : base(m) { }

		protected override bool handle(object response, string messageName, AccountID accountID = null) {
			if (timerThread == null) {
				timerThread = match.GetThread(MatchThread.TIMER_THREAD);
			}

			switch (messageName) {
				case SET_TIMER_MSG_NAME: {
					// The response must be a SetTimer here. The match records the timer's id and
					// type, which MainMessageRouter reads to pick the clear message.
					var msg = response as SetTimer;
					match.TimerID = msg.TimerID;
					match.TimerType = SET_TIMER_MSG_NAME;
					currentTimer = new SetTimerAction(msg.TimerID, msg.SelectionMessage, msg.Wait, msg.AccountID, match);
					// Each timer action gets a fresh Context on the match's playmat, and the timer
					// thread runs right away.
					timerThread.PushAction(currentTimer.InheritContext(new Context(match.Playmat)));
					timerThread.Run();
					return true;
				}
				case SET_SIMULTANEOUS_TIMER_MSG_NAME: {
					var simmsg = response as SetSimultaneousTimer;
					match.TimerID = simmsg.TimerID;
					match.TimerType = SET_SIMULTANEOUS_TIMER_MSG_NAME;
					currentSimTimer = new SetSimultaneousTimerAction(simmsg, match);
					timerThread.PushAction(currentSimTimer.InheritContext(new Context(match.Playmat)));
					timerThread.Run();
					return true;
				}
				case CLEAR_TIMER_MSG_NAME: {
					var msg = response as ClearTimer;
					// The account comes from the last SetTimer, or is null if no timer has been
					// set yet.
					var accountId = currentTimer?.AccountID;
					var clearTimerAction = new ClearTimerAction(msg.TimerID, accountId, currentTimer, match);
					timerThread.PushAction(clearTimerAction.InheritContext(new Context(match.Playmat)));
					timerThread.Run();
					return true;
				}
				case CLEAR_SIMULTANEOUS_TIMER_MSG_NAME: {
					// Passes the latest simultaneous timer along with the clear message;
					// currentSimTimer is null if none was set.
					var clearTimerAction = new ClearSimultaneousTimerAction(response as ClearSimultaneousTimer, currentSimTimer, match);
					timerThread.PushAction(clearTimerAction.InheritContext(new Context(match.Playmat)));
					timerThread.Run();
					return true;
				}
			}
			return false;
		}
	}
}
