/*
 * Produces an enumerator that answers a selection message within a match.
 */
using Networking.selection.messages;
using System.Collections;

namespace Soldedex.entities
{
    public interface IAIPlayer
    {
        IEnumerator SelectFrom(SelectionMessage selection, Match match);
    }
}
