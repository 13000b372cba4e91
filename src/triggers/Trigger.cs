/*
 * Phase-keyed effect dispatch: a Trigger ties a phase number and source entity to a delegate
 * yielding actions. TriggerPublisher groups triggers by phase and returns, for a phase, every
 * trigger's actions in registration order. Each add or remove mirrors the flat list into the
 * playmat's Triggers attribute, and Init rebuilds the map from that attribute.
 */
using System.Collections.Generic;
using System.Linq;
using Soldedex.actions;
using Soldedex.attributes;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.utils.ids;
using JsonFx.Json;

namespace Soldedex.triggers
{
    public class Trigger
    {
        public delegate IEnumerable<Action> OnTrigger(int phase, Match match, Context context);

        [JsonName("phase")] public int phase;
        [JsonName("source")] public EntityID source;

        public OnTrigger onTrigger;

        public Trigger()
        {
        }

        public Trigger(EntityID source, int phase, OnTrigger onTrigger)
        {
            this.source = source;
            this.phase = phase;
            this.onTrigger = onTrigger;
        }
    }

    public abstract class TriggerDefinition : Entity
    {
        /// <summary>
        /// The phase from the latest Trigger call, set only once that call's sequence starts being
        /// enumerated.
        /// </summary>
        protected int trigger;

        public TriggerDefinition(Match m, string name = "", PlayerEntity owningPlayer = null) : base(m, owningPlayer,
            null, name)
        {
        }

        public TriggerDefinition(SerializedEntity se, Match m, Entity parent) : base(se, m, parent)
        {
        }

        public abstract CostAction Cost(Match match, Context context);

        public virtual void InitializeTrigger(Trigger t)
        {
        }

        public virtual IEnumerable<Action> AbilityTriggered(EntityID playerEntityID)
        {
            yield break;
        }

        public virtual IEnumerable<Action> Trigger(int phase, Match match, Context context)
        {
            trigger = phase;
            // As an iterator, nothing runs until enumeration; then trigger is set and GetEffects'
            // actions are yielded, followed by AbilityTriggered's for the context source.
            foreach (var act in GetEffects(match, context).Concat(AbilityTriggered(context.Source.EntityID)))
                yield return act;
        }

        public virtual IEnumerable<Action> GetEffects(Match match, Context context)
        {
            yield break;
        }

        protected virtual string getSequenceName()
        {
            return "OnEquip";
        }

        public abstract EntityID GetEntityID();

        public override SerializedEntity Serialize()
        {
            // The ID is stored as an attribute first so base.Serialize includes it.
            Has(CoreAttributes.EntityIDAttribute, GetEntityID());

            return base.Serialize();
        }
    }

    public class TriggerPublisher
    {
        public Dictionary<int, List<Trigger>> triggerMap = new Dictionary<int, List<Trigger>>();
        private Match match;

        public TriggerPublisher(Match m)
        {
            match = m;
        }

        public void Init()
        {
            // Each saved trigger's source must be a TriggerDefinition and gets InitializeTrigger
            // before the trigger is mapped; the attribute is not rewritten, since it is what is
            // being read.
            foreach (var trigger in match.Playmat.GetAttributeValue(TCAttributes.Triggers, new List<Trigger>()))
            {
                ((TriggerDefinition)match.Entities[trigger.source]).InitializeTrigger(trigger);
                addSubscriberInternal(trigger);
            }
        }

        public void AddSubscriber(Trigger trigger)
        {
            addSubscriberInternal(trigger);
            updateAttribute();
        }

        private void updateAttribute()
        {
            // Flattens in dictionary order and replaces the attribute with a new list.
            var list = new List<Trigger>();
            foreach (var val in triggerMap)
            foreach (var t in val.Value)
                list.Add(t);

            match.Playmat.SetAttribute(TCAttributes.Triggers, list);
        }

        private void addSubscriberInternal(Trigger trigger)
        {
            List<Trigger> arr = null;
            if (!triggerMap.TryGetValue(trigger.phase, out arr))
            {
                arr = new List<Trigger>();
                triggerMap[trigger.phase] = arr;
            }

            // Trigger keeps reference equality, so only the very same instance counts as a
            // duplicate.
            if (!arr.Contains(trigger))
                arr.Add(trigger);
        }

        public void RemoveSubscriber(Trigger trigger)
        {
            List<Trigger> arr = null;
            if (triggerMap.TryGetValue(trigger.phase, out arr))
                arr.Remove(trigger);

            // Runs even when the phase had no list, so the attribute is rewritten either way.
            updateAttribute();
        }

        public IEnumerable<Action> OnTrigger(int phase, Context context)
        {
            List<Trigger> triggers = null;
            if (triggerMap.TryGetValue(phase, out triggers))
                foreach (var trigger in triggers)
                {
                    // Lazy: the map lookup and each delegate call happen only as the caller
                    // enumerates.
                    var acts = trigger.onTrigger(phase, match, context);
                    foreach (var a in acts)
                        yield return a;
                }
        }
    }
}
