/*
 * Declares the typed attribute keys that entities carry, each binding a numeric ID to a value
 * type, and returns them all as one array through reflection. Other code reads and writes entity
 * state through these keys. For example, AddReaction reads Reactions from a player and writes a
 * new list back through ChangeAttribute. Nullable value types such as int? and bool? let a lookup
 * fall back to a caller-supplied default when the attribute is absent.
 */
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using Utils;
using Soldedex.utils.localization;
using Soldedex.stackmodifiers;
using Soldedex.reactions;
using Soldedex.triggers;
using Soldedex.entities;
using Soldedex.utils.ids;

namespace Soldedex.attributes {
  public static class TCAttributes {
    /// <summary>
    /// Takes every public static field whose type implements IAttributeDefinition and reads it with
    /// a null instance, which works because the fields are static. Adding another public static
    /// definition below makes it appear here with no other change. Reflection does not guarantee
    /// field order, so callers should not depend on positions in the array.
    /// </summary>
    public static IAttributeDefinition[] DefinitionsList() {
      return typeof(TCAttributes)
        .GetFields(BindingFlags.Static | BindingFlags.Public)
        .Where((a) => typeof(IAttributeDefinition).IsAssignableFrom(a.FieldType))
        .Select((a) => a.GetValue(null) as IAttributeDefinition)
        .ToArray();
    }
    public static readonly AttributeDefinition<Dictionary<int, int>> AccountSettings = new AttributeDefinition<Dictionary<int, int>>(10230);
    public static readonly AttributeDefinition<LocalizableText> Name = new AttributeDefinition<LocalizableText>(10140);
    public static readonly AttributeDefinition<LocalizableText> Description = new AttributeDefinition<LocalizableText>(10141);
    public static readonly AttributeDefinition<AccountID> CurrentTurnPlayer = new AttributeDefinition<AccountID>(1200110);
    public static readonly AttributeDefinition<int?> Level = new AttributeDefinition<int?>(10330);
    public static readonly AttributeDefinition<List<StackModifier>> ModifierStack = new AttributeDefinition<List<StackModifier>>(300037);

    public static readonly AttributeDefinition<int?> OnTurn = new AttributeDefinition<int?>(1200070);
    public static readonly AttributeDefinition<Dictionary<int, int>> ChallengeProgress = new AttributeDefinition<Dictionary<int, int>>(1200140);

    public static readonly AttributeDefinition<string> ScreenName = new AttributeDefinition<string>(10360);
    public static readonly AttributeDefinition<string> ScreenNameID = new AttributeDefinition<string>(10361);

    public static readonly AttributeDefinition<int?> Points = new AttributeDefinition<int?>(1200100);
    public static readonly AttributeDefinition<List<OpponentReaction>> Reactions = new AttributeDefinition<List<OpponentReaction>>(300076);
    public static readonly AttributeDefinition<int?> TriggerPhases = new AttributeDefinition<int?>(300035);
    public static readonly AttributeDefinition<List<Soldedex.entities.ai.IntentFitness>> Synergies = new AttributeDefinition<List<Soldedex.entities.ai.IntentFitness>>(300075);
    public static readonly AttributeDefinition<Dictionary<EntityID, StackModifier>> ModifierMap = new AttributeDefinition<Dictionary<EntityID, StackModifier>>(300090);
    public static readonly AttributeDefinition<bool?> IsAIPlayer = new AttributeDefinition<bool?>(300093);

    public static readonly AttributeDefinition<List<ArchetypeID>> NeighborArchs = new AttributeDefinition<List<ArchetypeID>>(600000);
    public static readonly AttributeDefinition<List<EntityID>> NeighborEntities = new AttributeDefinition<List<EntityID>>(600001);
    public static readonly AttributeDefinition<List<Trigger>> Triggers = new AttributeDefinition<List<Trigger>>(300104);
    public static readonly AttributeDefinition<int?> SelectionCounter = new AttributeDefinition<int?>(600002);

    /// <summary>
    /// DefinitionsList still includes this field, because its filter checks only that a field is
    /// public static and has a matching type, not that it is readonly.
    /// </summary>
    public static AttributeDefinition<List<string>> GeneralEvents = new AttributeDefinition<List<string>>(1200101);
  }
}
