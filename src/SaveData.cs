/*
 * What a match saves through the game's callbacks: the current state, whose turn it is, and for
 * each human participant the last state they saw and the messages sent to them since.
 * PlayerMatchInitData names one player of a new match.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using Soldedex.json.events;
using Soldedex.messages;
using Soldedex.utils.ids;

namespace Soldedex {
    public class SaveData {
        [JsonName("gameID")] public GameID gameID;
        [JsonName("playerStates")] public Dictionary<AccountID, PlayerSaveData> playerStates = new Dictionary<AccountID, PlayerSaveData>();
        [JsonName("activePlayer")] public AccountID activePlayer;
        [JsonName("currentState")] public SerializedGameState currentState;
        [JsonName("turnNumber")] public int turnNumber;
        [JsonName("createdAt")] public long createdAt;
        [JsonName("lastPlayed")] public long lastPlayed;
        [JsonName("players")] public List<PlayerInfoSaveData> players;
        [JsonName("scenarioID")] public string scenarioID;
        [JsonName("matchType")] public string matchType;

        /// <summary>
        /// For the JSON reader: a saved match read back takes every field from the text.
        /// </summary>
        public SaveData() { }

        public SaveData(GameID gameID, SerializedGameState currentState, AccountID activePlayer, List<AccountID> participants,
            int turnNumber, long createdAt, long lastPlayed, List<PlayerInfoSaveData> players, string scenarioID, string matchType) {
            this.gameID = gameID;
            this.currentState = currentState;
            this.activePlayer = activePlayer;
            this.turnNumber = turnNumber;
            this.createdAt = createdAt;
            this.lastPlayed = lastPlayed;
            this.players = players;
            this.scenarioID = scenarioID;
            this.matchType = matchType;
            foreach (var accountID in participants) {
                playerStates[accountID] = new PlayerSaveData { lastState = currentState, displayActions = new List<DWDEvent>() };
            }
        }
    }

    public class PlayerMatchInitData {
        [JsonName("accountID")] public AccountID accountID;
        [JsonName("isHuman")] public bool isHuman;

        public PlayerMatchInitData Clone() {
            return (PlayerMatchInitData)MemberwiseClone();
        }
    }

    public static class UnixTimeUtil {
        public static long ToUnixTimeMilliseconds(DateTime time) {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }
    }
}
