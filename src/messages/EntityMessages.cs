/*
 * What the entity actions tell players: a pile shuffled, an entity added and introduced, moved,
 * destroyed, or one of its attributes changed.
 */
using JsonFx.Json;
using Soldedex.attributes;
using Soldedex.utils.ids;

namespace Soldedex.messages {
    /// <summary>
    /// Like every message here, this also serializes the inherited gameID key beside its own
    /// fields.
    /// </summary>
    public class Shuffled : GameMessage {
        [JsonName("entityID")] public EntityID EntityID;
    }

    public class EntityAdded : GameMessage {
        [JsonName("entityID")] public EntityID EntityID;
        [JsonName("parentEntityID")] public EntityID ParentEntityID;
        [JsonName("owningPlayerID")] public AccountID OwningPlayerID;
    }

    public class EntityIntroduced : GameMessage {
        [JsonName("entityID")] public EntityID EntityID;
        /// <summary>
        /// Each entry's value is an IAttribute, so each one carries its own "$type" in the text for
        /// the reason given below.
        /// </summary>
        [JsonName("attributeMap")] public MutableAttributes AttributeMap;
        [JsonName("entityName")] public string EntityName;
    }

    public class EntityMoved : GameMessage {
        [JsonName("entityID")] public EntityID EntityID;
        [JsonName("destinationID")] public EntityID DestinationID;
        [JsonName("positionInParent")] public int PositionInParent;
    }

    public class EntityDestroyed : GameMessage {
        [JsonName("entityID")] public EntityID EntityID;
    }

    public class AttributeModified : GameMessage {
        [JsonName("entityID")] public EntityID EntityID;
        /// <summary>
        /// Declared as the interface, so JSON's TypeNameHandling.Auto writes the concrete
        /// MutableAttribute&lt;T&gt; class as "$type" beside it; reading the message back needs
        /// that to rebuild the typed value.
        /// </summary>
        [JsonName("attribute")] public IAttribute Attribute;
    }
}
