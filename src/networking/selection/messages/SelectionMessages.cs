/*
 * Selections sent to a player, each under a counter that the answer names, and GameCustomChoice,
 * the answer that picks one button of a custom choice.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Networking.selection.messages.outgoing;
using Networking.selection.targetinformation;
using Soldedex.attributes;
using Soldedex.messages;
using Soldedex.utils.ids;
using Soldedex.utils.localization;

namespace Networking.selection.messages {
    public abstract class SelectionMessage : GameMessage {
        [JsonName("counter")] public int Counter;
    }

    /// <summary>
    /// Pick targets: for each source in TargetMap, what may be picked.
    /// </summary>
    public class SelectionWithTargetsRequired : SelectionMessage {
        [JsonName("ignoreFirst")] public bool IgnoreFirst;
        [JsonName("targetMap")] public Dictionary<EntityID, TargetInformation[]> TargetMap;
        [JsonName("targetType")] public string TargetType;
        [JsonName("prompt")] public LocalizableTextVariables Prompt;
        [JsonName("forced")] public bool Forced;
        [JsonName("sourceID")] public EntityID SourceID;
    }

    /// <summary>
    /// Pick one of the buttons; the answer is its index.
    /// </summary>
    public class CustomChoiceRequired : SelectionMessage {
        [JsonName("prompt")] public LocalizableTextVariables Prompt;
        [JsonName("buttons")] public LocalizableText[] Buttons;
        [JsonName("kind")] public string Kind;
        [JsonName("sourceEntity")] public EntityID SourceEntity;
        [JsonName("attributes")] public MutableAttributes Attributes;
    }

    /// <summary>
    /// Pick one of the buttons, each described by attributes; the answer is its index.
    /// </summary>
    public class ArchetypeCustomChoiceRequired : SelectionMessage {
        [JsonName("buttons")] public List<SerializableAttributes> Buttons;
        [JsonName("sourceEntity")] public EntityID SourceEntity;
        [JsonName("prompt")] public LocalizableTextVariables Prompt;
        [JsonName("kind")] public string Kind;
        [JsonName("forced")] public bool forced;
        [JsonName("attributes")] public MutableAttributes Attributes;
    }

    public class GameCustomChoice : ISelectionCounter {
        [JsonName("gameID")] public GameID GameID;
        [JsonName("selection")] public int Selection;
        [JsonName("counter")] public int Counter;

        public GameCustomChoice(GameID gameID, int selection, int counter) {
            GameID = gameID;
            Selection = selection;
            Counter = counter;
        }

        public int GetCounter() {
            return Counter;
        }
    }
}
