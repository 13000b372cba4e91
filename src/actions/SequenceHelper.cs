/*
 * Builds matching start and stop messages for one sequence so script code can send them around its
 * own steps: the name and a fresh SequenceID are fixed at construction, attributes gathered
 * through Has or Copy go only on the start message, and each Start or Stop returns a send action
 * for the match or one player.
 */
using Soldedex.attributes;
using Soldedex.entities;
using Soldedex.messages.sequence;
using Soldedex.utils.ids;
using System;
using System.Linq;

namespace Soldedex.actions
{
    /// <summary>
    /// Used for creating sequences that can include anonymous actions (lambdas) from within the scripts are written.
    /// </summary>
    public class SequenceHelper
    {
        private readonly string name;
        private readonly SequenceID seq;
        private MutableAttributes attributes;
        private readonly Match Match;

        public SequenceHelper(string name, Match m)
        {
            this.name = name;
            seq = new SequenceID();
            Match = m;
        }

        public void Has<T>(AttributeDefinition<T> attribute, T value)
        {
            // The attribute set is created on first use, so a helper with no Has or Copy calls
            // sends a null attribute set.
            if (attributes == null) attributes = new MutableAttributes();
            attributes.SetAttribute<T>(attribute.Factory(value));

        }

        public void Copy<T>(AttributeDefinition<T> attribute, Entity e){
            // Copy reads the entity's value at the moment it is called, not when Start is later
            // used.
            var val = e.GetAttribute(attribute).Value;
            this.Has(attribute, val);
        }

        public Action Start()
        {
           return ActionDecorators.Send(new StartSequence{SequenceID = seq, Name = name, Attributes = this.attributes}, Match);
        }

        public Action Start(PlayerEntity player)
        {
            return ActionDecorators.SendTo(new StartSequence { SequenceID = seq, Name = name, Attributes = this.attributes }, Match, player);
        }

        public Action Stop()
        {
            return ActionDecorators.Send(new StopSequence { SequenceID = seq, Name = name }, Match);
        }

        public Action Stop(PlayerEntity player)
        {
            return ActionDecorators.SendTo(new StopSequence { SequenceID = seq, Name = name }, Match, player);
        }
    }
}
