/*
 * One answer to a target request; EntityListTargetResponse names the picked entities.
 */
using JsonFx.Json;
using Soldedex.utils.ids;

namespace Networking.selection.targetresponse {
    public abstract class TargetResponse {
    }

    public class EntityListTargetResponse : TargetResponse {
        [JsonName("entityList")] public EntityID[] EntityList;

        public EntityListTargetResponse(EntityID[] entityList) {
            EntityList = entityList;
        }
    }
}
