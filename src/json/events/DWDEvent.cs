/*
 * DWDEvent is what the match dispatches to players; NetworkMessageEvent is what an action sends.
 */
namespace Soldedex.json.events {
    public abstract class DWDEvent {
    }

    public abstract class NetworkMessageEvent : DWDEvent {
    }
}
