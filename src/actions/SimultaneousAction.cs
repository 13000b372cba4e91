/*
 * Interleaves several action iterators: each pass steps every iterator once, yields each non-null
 * action it gets except WaitForParallelResponse markers, and drops iterators that finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Utils.commands;
using Utils;

namespace Soldedex.actions
{
    public class SimultaneousAction : Action
    {
        List<IEnumerator<Action>> actionList;

        public SimultaneousAction(List<IEnumerator<Action>> actions, Match match) : base(match)
        {
            actionList = actions;
        }

        public override IEnumerable<Action> execute()
        {
            while (actionList.Count > 0)
            {
                var yielded = false;
                // The loop runs from last to first so RemoveAt does not shift items that this pass
                // has yet to visit.
                for (var i = actionList.Count - 1; i >= 0; i--)
                {
                    var a = actionList[i];
                    if (!a.MoveNext())
                    {
                        actionList.RemoveAt(i);
                    }
                    else if (a.Current != null && !(a.Current is WaitForParallelResponse))
                    {
                        yielded = true;
                        yield return a.Current;
                    }
                }
                // When a pass yielded nothing but iterators remain, a single
                // WaitForParallelResponse stands in for all of their waits.
                if (actionList.Count > 0 && !yielded)
                {
                    yield return new WaitForParallelResponse(Match);
                }
            }
        }
    }
}
