/*
 * Maps events to the actions that run when those events fire.
 */
namespace Soldedex.events {
	using System.Collections.Generic;
	using Soldedex.actions;
	using Soldedex.attributes;
	using Utils;

	public class EventReactor{
		public Dictionary<Event, Action> responses = new Dictionary<Event, Action>();

		/// <summary>
		/// Uses indexer assignment, so registering the same event again replaces its action.
		/// </summary>
		public void When(Event evt, Action response) {
			responses[evt] = response;
		}

		public void Remove(Action action) {
			var eventsToRemove = new List<Event>();

			// Keys are collected first because removing entries from a Dictionary while
			// enumerating it throws.
			foreach (var pair in responses) {
				if (pair.Value == action) {
					eventsToRemove.Add(pair.Key);
				}
			}

			foreach(var rem in eventsToRemove) { responses.Remove(rem); }
		}

		/// <summary>
		/// Gathers every action whose event is FiredBy evt, taking the match from the last one
		/// found. If nothing fires, the result is a NoopAction.
		/// </summary>
		public Action FireEvent(Event evt) {
			var actions = new List<Action>();
			Match? match = null;
			foreach (var pair in responses){
				if (pair.Key.FiredBy(evt)) {
					match = pair.Value.Match;
					actions.Add(pair.Value);
				}
			}
			if (actions.IsEmpty()) { return new NoopAction(null); }
			return actions.AsAction(match);
		}
	}
}
