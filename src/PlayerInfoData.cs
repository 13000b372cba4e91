/*
 * JSON records for saved match data: who a participant is (account, display name, human or AI, AI
 * level), and a player's last game state with their display events.
 */
using System.Collections.Generic;
using Soldedex.json.events;
using Soldedex.messages;
using Soldedex.utils.ids;
using JsonFx.Json;

namespace Soldedex
{
    public class PlayerInfoSaveData
    {
        /// <summary>
        /// JsonFx uses the JsonName key, so renaming a field leaves the saved format unchanged.
        /// </summary>
        [JsonName("accountID")] public AccountID AccountID;

        [JsonName("screenName")] public string ScreenName;

        [JsonName("isHuman")] public bool IsHuman;

        [JsonName("aiLevel")] public int AILevel;

        public override string ToString() => $"PlayerInfoSaveData({AccountID},{ScreenName},{IsHuman},{AILevel})";
    }

    public class PlayerSaveData
    {
        [JsonName("lastState")] public SerializedGameState lastState;

        [JsonName("displayActions")] public List<DWDEvent> displayActions;
    }
}
