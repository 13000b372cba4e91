/*
 * Holds a simple AI decision as a rank and a target entity ID, with -1 and a null target marking
 * the default choice.
 */
using JsonFx.Json;
using Soldedex;
using Soldedex.data;
using Soldedex.utils.ids;

namespace Soldedex.entities.ai {
    public class SimpleAIChoice {
        public int rank;
		public EntityID target;
        public SimpleAIChoice(EntityID target, int rank) {
            this.rank = rank;
			this.target = target;
        }
        public bool IsDefaultChoice() {
            return rank == -1 && target == null;
        }
    }
}
