/*
 * Broadcasts a ShowCutScene message with the stored key when executed, and on undo broadcasts one
 * with a null key instead.
 */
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
            yield return ActionDecorators.Send(new ShowCutScene(CutSceneKey), Match);
        }

        protected override IEnumerable<Action> undo(Context context)
        {
            // The undo message passes null rather than CutSceneKey.
            yield return ActionDecorators.Send(new ShowCutScene(null), Match);
        }
    }
}
