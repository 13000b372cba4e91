/*
 * Client action whose JSON field tutorialActions carries a list of attribute sets. It adds nothing
 * to ClientAction beyond that list.
 */
namespace Soldedex.networking {
	using System.Collections.Generic;
	using Soldedex.actions;
	using Soldedex.attributes;
	using Soldedex.entities;
	using Soldedex.json;
	using Soldedex.utils.ids;
	using JsonFx.Json;
	using Networking.eventtriggers.clientactions;

	public class TutorialEvent : ClientAction {
		[JsonName("tutorialActions")]
		public List<MutableAttributes> tutorialActions;

		public TutorialEvent() : base() { }

	}
}
