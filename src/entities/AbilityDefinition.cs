/*
 * Base for ability entities: a subclass supplies the actions, the cost and an ability id, and may
 * add targets. Before serializing, it stamps the ability id onto the entity's attributes.
 */
namespace Soldedex.entities {
	using System.Collections.Generic;
	using Soldedex.actions;
	using Soldedex.attributes;
	using Soldedex.context;
	using Soldedex.json;
	using Soldedex.messages;
	using Soldedex.utils.ids;
	using JsonFx.Json;
	using Networking.selection.targetinformation;

    /// <summary>
    /// An ability definition is a basic building block of assembling ability on cards. 
    /// An ability has an action, a cost, and targets. 
    /// These get passes to the game when activating the ability,
    /// the game then checks for targeting, checks and pays the cost and runs the action defined for ability on the card.
    /// </summary>
    public abstract class AbilityDefinition : Entity {
		public AbilityDefinition(Match m, string name = "", PlayerEntity owningPlayer = null) : base(m, owningPlayer, null, name) {
		}

		public AbilityDefinition(SerializedEntity se, Match m, Entity parent) : base(se, m, parent) {
		}

		public abstract IEnumerable<Action> Action(Match match, Context context);

		/// <summary>
		/// By default an ability has no targets.
		/// </summary>
		public virtual IEnumerable<TargetInformation> Targets(Match match, Context context) {
			yield break;
		}

		public abstract CostAction Cost(Match match, Context context);

		public abstract AbilityID GetAbilityID();

		/// <summary>
		/// Defaults to the ability's own entity id; a subclass may name another source.
		/// </summary>
		public virtual EntityID GetSourceEntityID() {
			return EntityID;
		}

		public override SerializedEntity Serialize() {
			// The id is set on every call, so the output carries the current GetAbilityID value.
			// SerializeAttributes does the same.
			Has(CoreAttributes.AbilityIDAttribute, GetAbilityID());
			return base.Serialize();
		}

		public override MutableAttributes SerializeAttributes() {
			Has(CoreAttributes.AbilityIDAttribute, GetAbilityID());
			return base.SerializeAttributes();
		}

		public override string ToString() {
			return $"{this.Name} [{this.EntityID}]";
		}

		public virtual string? GetAbilityKind() {
			return null;
		}
	}
}
