/*
 * Builds an entity from an archetype under a given parent through the archetype singleton, runs an
 * optional callback on it, then yields an AddEntity action targeted at the new entity.
 */
using soldedex.archetypes;
using Soldedex.context;
using System;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class CreateEntity : Action
    {
        Archetype archetype;
        Soldedex.entities.Entity parent;
        Action<Soldedex.entities.Entity> postCreate;

        public CreateEntity(Archetype archetype, Soldedex.entities.Entity parent, Match m, Action<Soldedex.entities.Entity> postCreate = null) : base(m)
        {
            this.archetype = archetype;
            this.parent = parent;
            this.postCreate = postCreate;
        }

        public override IEnumerable<Action> execute()
        {
            var e = ArchetypesSingleton.getArchetypes().CreateEntity(archetype, Match, null, parent);
            // The callback runs before AddEntity is yielded, so whatever it changes on the entity
            // is already in place when that action executes.
            if (postCreate != null)
                postCreate(e);

            yield return ActionDecorators.Targeting(new AddEntity(Match), e);
        }
    }
}
