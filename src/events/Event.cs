/*
 * A named game event. A registered event is fired by another of the same name when each of its
 * Where predicates holds for the fired event's context. Events compare by reference, so each
 * registration is its own key in EventReactor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soldedex.context;

namespace Soldedex.events {
    public class Event {
        readonly string name;
        readonly List<Func<Context, bool>> predicates = new List<Func<Context, bool>>();
        Context context;

        public Event(string name) {
            this.name = name;
        }

        public Event Where(Func<Context, bool> predicate) {
            predicates.Add(predicate);
            return this;
        }

        /// <summary>
        /// The copy carries the context it is fired with; the predicates stay shared.
        /// </summary>
        public Event WithContext(Context context) {
            var fired = (Event)MemberwiseClone();
            fired.context = context;
            return fired;
        }

        public bool FiredBy(Event fired) {
            return fired.name == name && predicates.All(p => p(fired.context));
        }
    }
}
