/*
 * Builds a named pile entity that also gets the name as a localizable Name attribute; the second
 * constructor rebuilds a pile from serialized data.
 */
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.utils.localization;

namespace Soldedex.entities
{
    public class Pile : Entity
    {
        public Pile(Match m, string name, PlayerEntity owningPlayer = null): base(m, owningPlayer, name: name) {
            Has(TCAttributes.Name, new LocalizableText(name));
            // Only piles created with an owner are moved under that player; otherwise the pile
            // stays where the base constructor put it.
            if (owningPlayer != null) {
                MoveTo(owningPlayer);
            }
        }

		public Pile(messages.SerializedEntity se, Match m, Entity parent): base(se, m, parent) {
		}
	}
}
