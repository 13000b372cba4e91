/*
 * Announces the context's target entity to clients, then does the same for each child recursively,
 * so a whole entity tree is introduced from the top down. Two messages go out per entity without
 * waiting for a response. The first holds the entity, parent and owner IDs, and the second holds
 * the serialized attributes and the name.
 */
using System.Collections.Generic;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;

namespace Soldedex.actions {
  public class AddEntity : Action {
    public AddEntity(Match m) : base(m) {
    }

    public override IEnumerable<Action> execute() {
      Entity entity = this.context.Target;
      // The owner and parent IDs stay null for an unowned entity or a root entity.
      AccountID playerID = null;
      if (entity.OwningPlayer != null) {
        playerID = entity.OwningPlayer.AccountID;
      }

      EntityID entityParentID = null;

      if (entity.Parent != null) {
        entityParentID = entity.Parent.EntityID;
      }

      yield return new EntityAdded() {
        EntityID = entity.EntityID,
        ParentEntityID = entityParentID,
        OwningPlayerID = playerID,
      }.Send(this.Match, important: true, waitForResponse: false);

      yield return new EntityIntroduced() {
        EntityID = entity.EntityID,
        AttributeMap = entity.SerializeAttributes(),
        EntityName = entity.Name,
      }.Send(this.Match, important: true, waitForResponse: false);

      foreach (Entity child in entity.Children) {
        yield return (new AddEntity(this.Match)).Targeting(child);
      }
    }
  }
}
