/*
 * Broadcasts a tutorial popup with localizable message and title text; its undo broadcasts a popup
 * with no text under the same handle.
 */
using Soldedex.context;
using Soldedex.utils.ids;
using Soldedex.utils.localization;
using Networking.eventtriggers.clientactions;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class ShowTutorialPopup : Action
    {
        readonly string Message;
        readonly string Title;
        readonly bool Blocking;
        readonly PopupID handle;

        public ShowTutorialPopup(Match m, string message, string title = "Default", bool blocking = false) : base(m)
        {
            this.Message = message;
            this.Title = title;
            this.Blocking = blocking;
            // One PopupID per instance ties the shown popup and the undo's message to the same
            // handle.
            this.handle = new PopupID();
        }

        public override IEnumerable<Action> execute()
        {
            ShowPopup showPopup = new ShowPopup(new LocalizableText(Message), new LocalizableText(Title), null, handle, this.Blocking);
            yield return ActionDecorators.Send(showPopup, Match);
        }

        protected override IEnumerable<Action> undo(Context context)
        {
            // The undo message reuses the handle and passes null texts with blocking set to true,
            // whatever Blocking holds.
            ShowPopup closePopup = new ShowPopup(null, null, null, handle, true);
            yield return ActionDecorators.Send(closePopup, Match);
        }
    }
}
