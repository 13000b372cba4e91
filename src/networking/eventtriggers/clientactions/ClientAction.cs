/*
 * Messages that drive the client itself (popups, cut scenes, tutorial steps); they are sent as
 * they are, not wrapped in a SequenceMessage like game messages.
 */
using JsonFx.Json;
using Soldedex.json.events;
using Soldedex.utils.ids;
using Soldedex.utils.localization;

namespace Networking.eventtriggers.clientactions {
    public abstract class ClientAction : NetworkMessageEvent {
    }

    /// <summary>
    /// Opens the popup with the handle, or closes it when message and title are null.
    /// </summary>
    public class ShowPopup : ClientAction {
        [JsonName("message")] public LocalizableText Message;
        [JsonName("title")] public LocalizableText Title;
        [JsonName("button")] public LocalizableText Button;
        [JsonName("handle")] public PopupID Handle;
        [JsonName("blocking")] public bool Blocking;

        public ShowPopup(LocalizableText message, LocalizableText title, LocalizableText button, PopupID handle, bool blocking) {
            Message = message;
            Title = title;
            Button = button;
            Handle = handle;
            Blocking = blocking;
        }
    }
}
