/*
 * Abstract yes-or-no test on a Context; TakeFrom.With adds its Evaluate as a filter.
 */
using Soldedex.attributes;
using Soldedex.entities;
using Soldedex.utils.ids;
using JsonFx.Json;

namespace Soldedex.context.propertiesphrases {
    public abstract class PropertiesPhrase {
        public abstract bool Evaluate(Context context);
    }
}
