/*
 * Attribute keys that the engine itself reads and writes: names, ids stamped before
 * serialization, and the answer hints of PlayerSelectionFiltering.
 */
using Soldedex.utils.ids;
using Soldedex.utils.localization;

namespace Soldedex.attributes {
    public static class CoreAttributes {
        /// <summary>
        /// Shares TCAttributes.Name's definition, so both read and write the same key and value
        /// type.
        /// </summary>
        public static readonly AttributeDefinition<LocalizableText> Name = TCAttributes.Name;
        /// <summary>
        /// Keys start at 100001; an attribute set is a dictionary by key, so any other definition
        /// with one of these numbers would overwrite the same entry.
        /// </summary>
        public static readonly AttributeDefinition<AbilityID> AbilityIDAttribute = new AttributeDefinition<AbilityID>(100001);
        public static readonly AttributeDefinition<EntityID> EntityIDAttribute = new AttributeDefinition<EntityID>(100002);
        public static readonly AttributeDefinition<EntityID> ForceSelectionStepOne = new AttributeDefinition<EntityID>(100003);
        public static readonly AttributeDefinition<EntityID> ForceSelectionStepTwo = new AttributeDefinition<EntityID>(100004);
        public static readonly AttributeDefinition<EntityID> FilterSelectionStepOne = new AttributeDefinition<EntityID>(100005);
        public static readonly AttributeDefinition<EntityID> FilterSelectionStepTwo = new AttributeDefinition<EntityID>(100006);
        /// <summary>
        /// Nullable so an absent flag reads as null through GetAttribute's default factory;
        /// GetAttributeValue(FilterDone, false) then gives false, while a stored false stays
        /// distinct from unset.
        /// </summary>
        public static readonly AttributeDefinition<bool?> FilterDone = new AttributeDefinition<bool?>(100007);
        public static readonly AttributeDefinition<bool?> ForceDone = new AttributeDefinition<bool?>(100008);
        /// <summary>
        /// Nullable for the same reason: GetAttributeValue(ForceIntChoice, -1) gives -1 when
        /// nothing is stored, so a stored 0 differs from no value.
        /// </summary>
        public static readonly AttributeDefinition<int?> ForceIntChoice = new AttributeDefinition<int?>(100009);
        public static readonly AttributeDefinition<int?> FilterIntChoice = new AttributeDefinition<int?>(100010);
    }
}
