/*
 * Game message with no fields of its own beyond those it inherits from GameMessage.
 */
using Soldedex.json;

namespace Soldedex.messages {
  [DwdJsonMessage(false)]
  public class PostMulligan : GameMessage {
  }
}
