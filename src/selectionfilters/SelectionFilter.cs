/*
 * One selection rule: IsValid decides whether it applies to a message, and GetAttributes supplies
 * the answer hints.
 */
namespace Soldedex.selectionfilters {
	using System.Collections.Generic;
	using Soldedex.attributes;
	using Soldedex.json.events;

	public abstract class SelectionFilter {
		public abstract bool IsValid(NetworkMessageEvent evt);
		public abstract IEnumerable<IAttribute> GetAttributes(NetworkMessageEvent evt);
	}
}
