/*
 * What an AI choice answers: the match and the selection it was sent.
 */
using Networking.selection.messages;

namespace Soldedex.entities.ai {
    public class AIChoiceContext {
        public readonly Match match;
        public readonly SelectionMessage selection;

        public AIChoiceContext(Match match, SelectionMessage selection) {
            this.match = match;
            this.selection = selection;
        }
    }
}
