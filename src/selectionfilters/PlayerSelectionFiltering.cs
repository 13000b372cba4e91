/*
 * Builds the answer hints for selection messages, for human and computer players alike. init is
 * virtual, so a subclass can fill filters and aiFilters with SelectionFilter objects.
 * GetValidSelectionfilter and GetValidAISelectionfilter then return the filters whose IsValid
 * accepts a given message, and each filter's GetAttributes can use the protected helpers here.
 * Every helper returns either a one-element attribute array or an empty array, so results can be
 * joined without null checks. init must run before either query, since both lists start null.
 */
namespace Soldedex.selectionfilters {
	using System.Collections.Generic;
	using System.Linq;
	using Soldedex.actions;
	using Soldedex.attributes;
	using Soldedex.entities;
	using Soldedex.json;
	using Soldedex.json.events;
	using Soldedex.messages;
	using Soldedex.utils.ids;
    using Networking.selection.messages;
    using Networking.selection.targetinformation;
    using Utils;

    /// <summary>
    /// This class provides base methods to fulfill SelectionRequired messages.
    /// It represents the place in the code tbat handles filtering messages coming from the client (human)
    /// This class is used for both Human, and AI filters.
    /// </summary>
    public class PlayerSelectionFiltering {
		public List<SelectionFilter> filters;
		public List<SelectionFilter> aiFilters;
		public Match match;
		public PlayerSelectionFiltering(Match m) {
			match = m;
		}
		/// <summary>
		/// Replaces both lists with empty ones, so calling it again drops every registered filter.
		/// </summary>
		public virtual void init() {
			filters = new List<SelectionFilter>();
			aiFilters = new List<SelectionFilter>();
		}

		/// <summary>
		/// Where is lazy: IsValid runs only when the result is enumerated, so filters added before
		/// that point are still checked.
		/// </summary>
		public IEnumerable<SelectionFilter> GetValidSelectionfilter(NetworkMessageEvent evt) {
			return filters.Where(filter => filter.IsValid(evt));
		}

		public IEnumerable<SelectionFilter> GetValidAISelectionfilter(NetworkMessageEvent evt) {
			return aiFilters.Where(filter => filter.IsValid(evt));
		}

		/// <summary>
		/// Walks the TargetMap keys in enumeration order and stops at the first entity that passes
		/// filter, returning a ForceSelectionStepOne attribute for its id. Any other message type,
		/// or no passing entity, gives an empty array.
		/// </summary>
		protected IEnumerable<IAttribute> ForceSelectionStepOne(NetworkMessageEvent evt, System.Func<Entity, bool> filter) {
			if (evt is SelectionWithTargetsRequired evttwosteps) {
				foreach (var id in evttwosteps.TargetMap.Keys) {
					var entity = match.Entities[id];
					if (filter(entity)) {
						return new MutableAttribute<EntityID>[] { CoreAttributes.ForceSelectionStepOne.Factory(id) };
					}
				}
			}
			return System.Array.Empty<IAttribute>();
		}

		/// <summary>
		/// Same search as ForceSelectionStepOne, but the chosen id is tagged with
		/// FilterSelectionStepOne instead.
		/// </summary>
		protected IEnumerable<IAttribute> FilterSelectionStepOne(NetworkMessageEvent evt, System.Func<Entity, bool> filter) {
			if (evt is SelectionWithTargetsRequired evttwosteps) {
				foreach (var id in evttwosteps.TargetMap.Keys) {
					var entity = match.Entities[id];
					if (filter(entity)) {
						return new MutableAttribute<EntityID>[] { CoreAttributes.FilterSelectionStepOne.Factory(id) };
					}
				}
			}
			return System.Array.Empty<IAttribute>();
		}

		/// <summary>
		/// Two-level search. For each source entity that passes selectionOne, only the first
		/// TargetInformation of its entry is read, as an EntityListTargetInformation, and its
		/// ValidTargets are scanned for one that passes selectionTwo. A source with no passing
		/// target, or with a null or empty entry, moves the search on to the next source. The first
		/// hit returns ForceSelectionStepTwo with the target id, not the source id.
		/// </summary>
		protected IEnumerable<IAttribute> ForceSelectionStepTwo(NetworkMessageEvent evt, System.Func<Entity, bool> selectionOne, System.Func<Entity, bool> selectionTwo) {
			if (evt is SelectionWithTargetsRequired evttwosteps) {
				foreach (var target in evttwosteps.TargetMap) {
					var entity = match.Entities[target.Key];

					if (selectionOne(entity) && target.Value != null && target.Value.Any()) {
						var info = (EntityListTargetInformation)target.Value.First();
						foreach (var id in info.ValidTargets) {
							var selectedEntity = match.Entities[id];
							if (selectionTwo(selectedEntity)) {

								return new MutableAttribute<EntityID>[] { CoreAttributes.ForceSelectionStepTwo.Factory(id) };
							}
						}
					}
				}
			}
			return System.Array.Empty<IAttribute>();
		}

		protected IEnumerable<IAttribute> FilterSelectionStepTwo(NetworkMessageEvent evt, System.Func<Entity, bool> selectionOne, System.Func<Entity, bool> selectionTwo) {
			if (evt is SelectionWithTargetsRequired evttwosteps) {
				foreach (var target in evttwosteps.TargetMap) {
					var entity = match.Entities[target.Key];

					// As in the Force version, sources whose target list is null or empty are
					// skipped before First is called.
					if (selectionOne(entity) && target.Value != null && target.Value.Any()) {
						var info = (EntityListTargetInformation)target.Value.First();
						foreach (var id in info.ValidTargets) {
							var selectedEntity = match.Entities[id];
							if (selectionTwo(selectedEntity)) {

								return new MutableAttribute<EntityID>[] { CoreAttributes.FilterSelectionStepTwo.Factory(id) };
							}
						}
					}
				}
			}
			return System.Array.Empty<IAttribute>();
		}

		protected IEnumerable<IAttribute> DoneSelection() {
			return new MutableAttribute<bool?>[] { CoreAttributes.FilterDone.Factory(true) };
		}

		protected IEnumerable<IAttribute> ForceDoneSelection() {
			return new MutableAttribute<bool?>[] { CoreAttributes.ForceDone.Factory(true) };
		}

		protected IEnumerable<IAttribute> ForceIntChoice(int choice) {
			return new MutableAttribute<int?>[] { CoreAttributes.ForceIntChoice.Factory(choice)};
		}

		protected IEnumerable<IAttribute> FilterIntChoice(int choice) {
			return new MutableAttribute<int?>[] { CoreAttributes.FilterIntChoice.Factory(choice) };
		}

		/// <summary>
		/// Maps a button ID to its position in Buttons and sends that position as an int choice.
		/// With buttons a, b, c and choice b, the index is 1. An unknown ID, or a message that is
		/// not CustomChoiceRequired, gives an empty array.
		/// </summary>
		protected IEnumerable<IAttribute> FilterCustomChoice(NetworkMessageEvent evt, string choice) {
			if (evt is CustomChoiceRequired cc) {
				var index = cc.Buttons.FirstIndexOf(button => button.ID == choice);
				if (index != -1) {
					return new MutableAttribute<int?>[] { CoreAttributes.FilterIntChoice.Factory(index) };
				}
			}
			return System.Array.Empty<IAttribute>();
		}

		protected System.Func<Entity, bool> TrueSelection() {
			return ent => true;
		}

		protected System.Func<bool> True() {
			return () => true;
		}

		/// <summary>
		/// Short-circuits, so b is not called when a returns false. Both are evaluated again each
		/// time the result is invoked.
		/// </summary>
		protected System.Func<bool> And(System.Func<bool> a, System.Func<bool> b) {
			return () => a() && b();
		}
	}
}
