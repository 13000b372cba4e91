using Soldedex.context;
using Soldedex.entities;
using Soldedex.json.events;

namespace Soldedex.actions
{
    /// <summary>
    /// Interface for the Class that a Action's Factory inherits from.
    /// </summary>
    public interface IMessageActionFactory
    {
        /// <summary>
        /// Takes the params of a network message and returns an Action with said parameters.
        /// </summary>
        Action Create(NetworkMessageEvent message, Match m, PlayerEntity player, bool waitForResponse);
    }
}
