/*
 * Delegate that maps a network message event to a sequence of attributes.
 */
using Soldedex.attributes;
using Soldedex.json.events;
using System.Collections.Generic;

namespace Soldedex.selectionfilters
{
    public delegate IEnumerable<IAttribute> GetAttrsFunc(NetworkMessageEvent evt);
}
