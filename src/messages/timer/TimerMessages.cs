/*
 * Turn timers. SetTimer, ClearTimer, SetSimultaneousTimer and ClearSimultaneousTimer are written
 * to the match and routed by class name to TimerMessageRouter; DisplayTimer and HideTimer go to
 * the players.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Networking.selection.messages;
using Soldedex.utils.ids;

namespace Soldedex.messages.timer {
    public class SetTimer : GameMessage {
        [JsonName("timerID")] public TimerID TimerID;
        [JsonName("accountID")] public AccountID AccountID;
        /// <summary>
        /// SelectionMessage is abstract, so the text names the concrete selection class in "$type",
        /// and reading it back gives, for example, a SelectionWithTargetsRequired rather than
        /// failing on the abstract type.
        /// </summary>
        [JsonName("selectionMessage")] public SelectionMessage SelectionMessage;
        [JsonName("wait")] public int Wait;
    }

    public class ClearTimer : GameMessage {
        [JsonName("timerID")] public TimerID TimerID;
    }

    public class SetSimultaneousTimer : GameMessage {
        [JsonName("timerID")] public TimerID TimerID;
        /// <summary>
        /// One timer for several players at once: each account maps to its own pending selection,
        /// and each value is likewise written with its "$type".
        /// </summary>
        [JsonName("selectionMessageMap")] public Dictionary<AccountID, SelectionMessage> SelectionMessageMap;
        [JsonName("wait")] public int Wait;
    }

    public class ClearSimultaneousTimer : GameMessage {
        [JsonName("timerID")] public TimerID TimerID;
        [JsonName("accountID")] public AccountID AccountID;
    }

    /// <summary>
    /// Unlike SetTimer, this carries no selection: only which timer it is, whose it is, and the
    /// wait to show.
    /// </summary>
    public class DisplayTimer : GameMessage {
        [JsonName("timerID")] public TimerID TimerID;
        [JsonName("accountID")] public AccountID AccountID;
        [JsonName("waitTime")] public int WaitTime;
    }

    public class HideTimer : GameMessage {
        [JsonName("timerID")] public TimerID TimerID;
        [JsonName("accountID")] public AccountID AccountID;
    }
}
