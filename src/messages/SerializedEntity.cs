/*
 * An entity tree as data: what Entity.Serialize writes and the SerializedEntity constructors read
 * back. SerializedGameState carries the playmat's tree to players and into saves.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Soldedex.attributes;
using Soldedex.utils.ids;

namespace Soldedex.messages {
    public class SerializedEntity {
        [JsonName("attributes")] public MutableAttributes Attributes;
        [JsonName("children")] public SerializedEntity[] Children;
        [JsonName("entityID")] public EntityID EntityID;
        [JsonName("entityName")] public string EntityName;
        [JsonName("owningPlayerID")] public AccountID OwningPlayerID;
        [JsonName("parentID")] public EntityID ParentID;
    }

    public class SerializedGameState : GameMessage {
        [JsonName("entities")] public SerializedEntity Entities;
        [JsonName("playerAccounts")] public AccountID[] PlayerAccounts;
        [JsonName("gameOptions")] public Dictionary<string, string> GameOptions;
    }
}
