/*
 * Registers archetypes by ID and builds entities from them. Get and HasKey find nothing until
 * Configure has run. Configure adds every archetype from AllArchetypes under its ArchetypeID, and
 * a repeated ID makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;

namespace soldedex.archetypes
{
	public abstract class Archetypes
	{
		private Dictionary<ArchetypeID, Archetype> archetypes = new Dictionary<ArchetypeID, Archetype>();

		/// <summary>
		/// Throws KeyNotFoundException for an ID that is not registered; call HasKey first when
		/// unsure.
		/// </summary>
		public Archetype Get(ArchetypeID archetypeID)
		{
			return archetypes[archetypeID];
		}

		public bool HasKey(ArchetypeID archetypeID)
		{
			return archetypes.ContainsKey(archetypeID);
		}

		public virtual void Configure()
		{
			foreach (var archetype in AllArchetypes())
			{
				archetypes.Add(archetype.ArchetypeID, archetype);
			}	
		}

		public abstract IEnumerable<Archetype> AllArchetypes();
		public abstract Entity CreateEntity(ArchetypeID archID, Soldedex.Match m, PlayerEntity player, Entity parent);
		public abstract Entity CreateEntity(Archetype arch, Soldedex.Match m, PlayerEntity player, Entity parent);
		public abstract Entity DeserializeEntity(ArchetypeID archID, SerializedEntity se, Soldedex.Match m, Entity parent);
		public abstract void CreateEntities(Archetype arch, Soldedex.Match m, PlayerEntity player, Entity parent, int num);
		public abstract void CreateEntities(ArchetypeID archID, Soldedex.Match m, PlayerEntity player, Entity parent, int num);
		
		
		public Entity CreateEntity(Soldedex.Match m, ArchetypeID archetypeID, Entity parent, PlayerEntity player = null, int positionInParent = -1)
	    {
	        return CreateEntity(m, Get(archetypeID), parent, player, positionInParent);
	    }
	
	    /// <summary>
	    /// A positionInParent of -1, the default, moves the entity into parent with no position
	    /// given. Any other value is passed on as the position. The player may be null.
	    /// </summary>
	    public Entity CreateEntity(Soldedex.Match m, Archetype archetype, Entity parent, PlayerEntity player = null, int positionInParent = -1)
	    {
	        var entity = new Entity(m, player, archetype, "");
	        if (positionInParent == -1)
	        {
	            entity.MoveTo(parent);
	        } 
	        else
	        {
	            entity.MoveTo(parent, positionInParent);
	        }
	        return entity;
	    }
	}
}
