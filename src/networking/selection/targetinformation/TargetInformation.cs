/*
 * One target request of a selection; EntityListTargetInformation offers entities to pick, how
 * many at most and at least (-1 for no minimum), and hints for the client.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Soldedex.attributes;
using Soldedex.utils.ids;
using Soldedex.utils.localization;

namespace Networking.selection.targetinformation {
    public enum TargetStrength {
    }

    public abstract class TargetInformation {
    }

    public class EntityListTargetInformation : TargetInformation {
        [JsonName("validTargets")] public EntityID[] ValidTargets;
        [JsonName("numberToSelect")] public int NumberToSelect;
        [JsonName("minimumToSelect")] public int MinimumToSelect;
        [JsonName("forced")] public bool Forced;
        [JsonName("targetPrompt")] public LocalizableTextVariables TargetPrompt;
        [JsonName("overrideKind")] public string OverrideKind;
        [JsonName("hintTargetMap")] public Dictionary<TargetStrength, EntityID[]> HintTargetMap;
        [JsonName("attributes")] public MutableAttributes Attributes;
    }
}
