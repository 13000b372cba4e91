/*
 * When executed, this action emits a "GeneralEvent" sequence that carries a list of general event
 * names and the owning account as the current-turn player. The single-string constructor wraps one
 * name in a list.
 */
using System.Collections.Generic;
using Soldedex.utils.ids;

namespace lib.Soldedex.actions {
    public class GeneralAchievementEvent : global::Soldedex.actions.Action {

        AccountID owner;
        List<string> generalEvents;
        
		/// <summary>
		/// The list is stored, not copied, so changes made to it before execute reach the sequence.
		/// </summary>
		public GeneralAchievementEvent(global::Soldedex.Match m, AccountID id, List<string> generalEvents) : base(m) {
			this.generalEvents = generalEvents;
			owner = id;
		}
		
		public GeneralAchievementEvent(global::Soldedex.Match m, AccountID id, string generalEvent) : this(m, id, new List<string> { generalEvent }) { }
					
        public override IEnumerable<global::Soldedex.actions.Action> execute() {
			var sh = new global::Soldedex.actions.SequenceHelper("GeneralEvent", Match);
			sh.Has(global::Soldedex.attributes.TCAttributes.GeneralEvents, generalEvents);
			sh.Has(global::Soldedex.attributes.TCAttributes.CurrentTurnPlayer, owner);
			
            yield return sh.Start();
            yield return sh.Stop();
        }
    }
}
