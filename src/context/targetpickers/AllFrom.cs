/*
 * Builds a TakeFrom picker over the given pile with a count of -1, adding no behaviour of its own.
 */
using Soldedex.entities;
using Networking.selection.targetresponse;

namespace Soldedex.context.targetpickers
{
    public class AllFrom : TakeFrom
    {

        public AllFrom(Entity pile, Match m) : base(-1, pile, m)
        {
        }
    }
}
