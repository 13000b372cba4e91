/*
 * Base for archetypes that build an entity for an owner under a parent. Each instance gets its own
 * ArchetypeID unless a subclass overrides ArchetypeID.
 */
using Soldedex.entities;
using Soldedex.utils.ids;

namespace soldedex.archetypes
{
	public abstract class Archetype : Soldedex.attributes.ObjectAttributes
	{
		private readonly ArchetypeID randomArchetypeID = new ArchetypeID();

		public virtual ArchetypeID ArchetypeID 
		{
			get 
			{
				return randomArchetypeID;
			}
		}

		public abstract Entity Build(global::Soldedex.Match m, PlayerEntity owner, Entity parent);
	}
}
