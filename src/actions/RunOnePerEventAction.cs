/*
 * Keeps a list of actions and runs one per event: CanRunEvent must be called first to pick the
 * action, and execute then yields that pick, dropping it afterwards if it is a non-repeatable
 * event command.
 */
using Soldedex.context;
using Soldedex.events;
using System.Collections.Generic;

namespace Soldedex.actions
{
    public class RunOnePerEventAction : Action
    {
        List<Action> actions;

        static int instanceCount = 0;
        int instanceNumber;

        public RunOnePerEventAction(Match m, List<Action> actions) : base(m)
        {
            this.instanceNumber = instanceCount++;
            this.actions = actions;
        }

        Action runnableAction;

        public override IEnumerable<Action> execute()
        {
            if (runnableAction != null)
            {
                yield return runnableAction;
                // This runs only when the caller resumes the iterator after the yielded action, so
                // the removal follows the hand-off.
                if (runnableAction is IEventFiredCommand command && !command.IsRepeatable())
                {
                    this.actions.Remove(runnableAction);
                }
            }
        }

        public bool CanRunEvent(Context eventContext)
        {
            runnableAction = null;

            if (this.actions.Count == 0) { return false; }

            // The first match in list order wins: a plain action is picked at once, an event
            // command only if FiredBy accepts the context; with [commandA not fired, plainB,
            // commandC], plainB is picked.
            foreach (Action a in this.actions)
            {
                if (a is IEventFiredCommand command)
                {
                    if (!command.FiredBy(eventContext))
                    {
                        continue;
                    }
                    else
                    {
                        runnableAction = a;
                        return true;
                    }
                }
                else
                {
                    runnableAction = a;
                    return true;
                }
            }

            return false;
        }
    }
}
