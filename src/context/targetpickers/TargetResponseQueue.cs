/*
 * Holds target responses in a first-in, first-out queue that either constructor builds in the
 * given order. HasNext reports whether any response is still queued.
 */
using System.Collections.Generic;
using Networking.selection.targetresponse;
using Utils;

namespace Soldedex.context.targetpickers {
    public class TargetResponseQueue {
        private Queue<TargetResponse> queue;

        public TargetResponseQueue(IEnumerable<TargetResponse> responses) {
            queue = new Queue<TargetResponse>(responses);
        }

        public TargetResponseQueue(params TargetResponse[] responses) {
            queue = new Queue<TargetResponse>(responses);
        }

        public bool HasNext() {
            return !queue.IsEmpty();
        }
    }
}
