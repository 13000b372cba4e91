using Soldedex.context;
using Soldedex.messages;
using Soldedex.utils.localization;
using Networking.eventtriggers.clientactions;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class ShowCutSceneAction : Action
    {
        private string CutSceneKey;

        public ShowCutSceneAction(Match m, string key) : base(m)
        {
            this.CutSceneKey = key;
        }

        public override IEnumerable<Action> execute()
        {
            ShowCutScene showPopup = new ShowCutScene(CutSceneKey);
            yield return ActionDecorators.Send(showPopup, Match);
        }

        protected override IEnumerable<Action> undo(Context context)
        {
            ShowCutScene showPopup = new ShowCutScene(null);
            yield return ActionDecorators.Send(showPopup, Match);
        }
    }
}
