/*
 * Runs coroutines in the background, as a game loop would: a yielded null waits one frame, and a
 * yielded IEnumerator or IEnumerable (an Action among them) runs to its end in place.
 */
using System.Collections;
using System.Threading;

namespace Utils.commands {
    public static class CommandUtil {
        const int FrameMilliseconds = 10;

        /// <summary>
        /// Returns at once; the coroutine goes on on its own thread.
        /// </summary>
        public static void Execute(IEnumerator routine) {
            new Thread(() => {
                try {
                    Run(routine);
                } catch (System.Exception e) {
                    Logging.Debug.LogException(e);
                }
            }) { IsBackground = true }.Start();
        }

        static void Run(IEnumerator routine) {
            while (routine.MoveNext()) {
                switch (routine.Current) {
                    case null:
                        Thread.Sleep(FrameMilliseconds);
                        break;
                    case IEnumerator inner:
                        Run(inner);
                        break;
                    case IEnumerable inner:
                        Run(inner.GetEnumerator());
                        break;
                }
            }
        }
    }
}
