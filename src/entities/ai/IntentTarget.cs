/*
 * Binds an IntentFitness to the EntityID of the entity it applies to, as a plain holder with no
 * logic.
 */
using JsonFx.Json;
using Soldedex.utils.ids;

namespace Soldedex.entities.ai {
    public class IntentTarget
    {
        public IntentFitness intentFitness;
        public EntityID target;
        public IntentTarget(IntentFitness intentFitness, EntityID target) {
            this.intentFitness = intentFitness;
            this.target = target;
        }
    }
}
