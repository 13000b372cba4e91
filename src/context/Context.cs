/*
 * Carries what rule evaluation needs: a source entity, a target of any type and named parameters.
 * New contexts are derived through the copy constructor, Where or WithTarget. Each derived context
 * gets its own dictionary filled with the copied entries, so adding keys to it leaves the original
 * unchanged. Typed accessors read the target and throw when it is missing or of the wrong type.
 */
using System;
using Soldedex.entities;
using System.Collections.Generic;
using Networking.selection.messages.outgoing;
using Soldedex.utils.ids;
using Networking.selection.targetresponse;
using System.Linq;
using System.Text;

namespace Soldedex.context
{
    public class Context
    {
        /// <summary>
        /// Goes through GetTarget, so reading Target throws when the target is null or is not an
        /// Entity.
        /// </summary>
        public Entity Target {get {return GetTarget<Entity>();} }
        public Entity Source;
        public Dictionary<string, object> Parameters { get { return parameters; } }
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private object target;

        public Context(Context context)
        {
            Source = context.Source;
            CopyParameters(context);
            target = context.target;
        }

        /// <summary>
        /// The object initializer runs after the copy constructor, so the given value overwrites
        /// any copied parameter with the same key.
        /// </summary>
        public Context Where(string key, object value) {
            return new Context(this) {parameters = { [key] = value }};
        }

        public Context(Entity source)
        {
            Source = source;
            // With only a source, the context targets its own source.
            target = source;
        }

        public Context(Entity source, object target)
        {
            Source = source;
            this.target = target;
        }

        // Take all the parameters from another context
        public Context CopyParameters(Context context) {
            // Entries are copied key by key, overwriting existing keys; the values themselves are
            // shared, not cloned.
            foreach (KeyValuePair<string, object> kp in context.Parameters) {
                parameters[kp.Key] = kp.Value;
            }
            return this;
        }

        // Check if the target of this context is of a certain type
        public bool TargetIs<T>() {
            return target is T;
        }

        // Get the target out as T
        public T GetTarget<T>()
        {
            if (target == null)
            {
                throw new Exception($"Target is null in GetTarget {typeof(T).Name}");
            }
            if (!(target is T typed))
                throw new Exception($"Trying to get {target.GetType().Name} out of a context as {typeof(T).Name}");
            return typed;
        }

        /// <summary>
        /// An Entity target is returned directly. Any other target must be an
        /// EntityIDTargetResponses, or GetTarget throws. The result is null unless that response's
        /// entityID exists in the match, at least one target response is present, and the first
        /// entity in its list also exists in the match.
        /// </summary>
        public Entity GetTargetEntity(Match m) {
            if (target is Entity entity) {
                return entity;
            }  else {
                EntityIDTargetResponses response = GetTarget<EntityIDTargetResponses>();
                Entity e;
                if (response.entityID != null && m.Entities.TryGetValue(response.entityID, out e) && response.targetResponses.Any()) {
                    // Assumes the first target response is an entity list; a response of another
                    // type makes this cast throw.
                    EntityListTargetResponse r = (EntityListTargetResponse)response.targetResponses.First();

                    if (r.EntityList.Any() && m.Entities.TryGetValue(r.EntityList.First(), out e)) {
                        return e;
                    }
                }
            }
            return null;
        }

	    /// <summary>
	    /// Returns the entity named by the response's own entityID rather than anything in its
	    /// target list, or null if that ID is null or not in the match.
	    /// </summary>
	    public Entity GetFirstSelection(Match m) {
            EntityIDTargetResponses response = GetTarget<EntityIDTargetResponses>();
            Entity e;
            if (response.entityID != null && m.Entities.TryGetValue(response.entityID, out e)) {
                return e;
            }
            return null;
        }

        public Context WithTarget(object target) {
            // Keeps the source and parameters but replaces the target.
            Context res = new Context(Source, target);
            res.CopyParameters(this);
            return res;
        }

        public override string ToString() {
            string parameterString = "";
            if (Parameters.Count > 0) {
                var builder = new StringBuilder();
                foreach (var parameter in parameters) {
                    // Pairs are appended with no separator, so parameters a=1 and b=2 print as
                    // "a=1b=2".
                    builder.Append(parameter.Key + "=" + parameter.Value);
                }

                parameterString = builder.ToString();
            }
            return $"[Context Source:{Source}, target:{target},{parameterString}]";
        }
    }
}
