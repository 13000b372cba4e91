/*
 * Appends a reaction to a player's reactions by building a new list and writing it back with
 * ChangeAttribute.
 */
using System.Collections.Generic;
using Soldedex.attributes;
using Soldedex.entities;
using Soldedex.reactions;

namespace Soldedex.actions {
  public class AddReaction : Action {
    PlayerEntity player;
    OpponentReaction reaction;

    public AddReaction(PlayerEntity player, OpponentReaction reaction, Match m) : base(m) {
      this.player = player;
      this.reaction = reaction;
    }

    public override IEnumerable<Action> execute() {
      var reactionList = player.GetAttributeValue(TCAttributes.Reactions, null as List<OpponentReaction>);
      // Copies the list so the one read from the player is left untouched and the change goes only
      // through ChangeAttribute. A missing list starts empty.
      reactionList = reactionList == null ? new List<OpponentReaction>() : new List<OpponentReaction>(reactionList);
      reactionList.Add(reaction);

      yield return (new ChangeAttribute<List<OpponentReaction>>(TCAttributes.Reactions, reactionList, this.Match))
        .Targeting(player);
    }
  }
}
