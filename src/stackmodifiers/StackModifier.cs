/*
 * One source's changes to attribute values: items giving an amount for an attribute key with a
 * persist flag, plus localisable description. Equality and hashing use Source alone, so modifiers
 * from one source match in Contains, Remove or hashed collections.
 */
using System;
using System.Collections.Generic;
using Soldedex.attributes;
using Soldedex.utils.ids;
using Soldedex.utils.localization;
using JsonFx.Json;

namespace Soldedex.stackmodifiers
{
    public class StackModifier
    {
        [JsonName("source")] public EntityID Source;
        [JsonName("description")] public LocalizableTextVariables Description;
        [JsonName("modifiers")] public List<StackModifierItem> Modifiers;

        public StackModifierItem GetModifierForAttribute(IAttributeDefinition attr)
        {
            // Linear scan comparing attr.Key to each item's Attribute; the first match wins, null
            // if none.
            foreach (var mod in Modifiers)
                if (mod.Attribute == attr.Key)
                    return mod;

            return null;
        }

        public override bool Equals(object other)
        {
            if (other is StackModifier sm)
                return Source == sm.Source;

            return false;
        }

        public override int GetHashCode()
        {
            return Source.GetHashCode();
        }
    }

    public class StackModifierItem
    {
        [JsonName("amount")] public int Amount;
        [JsonName("attribute")] public int Attribute;

        [JsonName("persist")] public bool Persist;
    }
}
