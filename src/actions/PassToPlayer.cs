/*
 * A game message naming a player by account ID and username, serialized under the JSON keys shown.
 */
using System;
using Soldedex.messages;
using Soldedex.utils.ids;
using JsonFx.Json;

namespace Soldedex.actions
{
    public class PassToPlayer : GameMessage
    {
        [JsonName("accountID")]
        public AccountID AccountID;

        [JsonName("username")]
        public String Username;
    }
}
