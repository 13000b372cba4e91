/*
 * Drives a match's actions as a stack of enumerators. Each action yields child actions, which Run
 * pushes and steps depth-first until one yields a wait marker; Run then returns, and a later Run
 * resumes the same enumerator. Player answers go through counters: a response action registers a
 * counter, ConsumeCounter stores the reply, and GetResponse moves it into a per-counter history.
 * Clear empties the stack and pending counters but keeps that history.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using static System.TupleExtensions;
using Soldedex.actions;
using Soldedex.entities;
using Soldedex.messages;

namespace Soldedex
{
    public class MatchThread
    {
        /// <summary>
        /// One entry per selection counter; ResponseMessage stays null until the player answers,
        /// which is how the pending checks tell waiting from answered.
        /// </summary>
        private struct ResponseInfo
        {
            public readonly int Counter;
            public readonly PlayerEntity PlayerEntity;
            public readonly object ResponseMessage;

            public ResponseInfo(int counter, PlayerEntity playerEntity, object responseMessage)
            {
                Counter = counter;
                PlayerEntity = playerEntity;
                ResponseMessage = responseMessage;
            }
        }

        public const string MAIN_THREAD = "match";
        public const string CHEATS_THREAD = "cheats";
        public const string TIMER_THREAD = "timer";

        public readonly string Name;
        public readonly Match Match;

        private int lastResponse;

        private readonly ConcurrentDictionary<int, ResponseInfo> pendingResponses =
            new ConcurrentDictionary<int, ResponseInfo>();

        /// <summary>
        /// Per counter, every entry taken by GetResponse, oldest first; AlreadyHandledCounter reads
        /// it back.
        /// </summary>
        private readonly Dictionary<int, ResponseInfo[]> completedResponses =
            new Dictionary<int, ResponseInfo[]>();

        /// <summary>
        /// Each action is paired with its own enumerator so it resumes where it left off; the top
        /// entry is the one being stepped.
        /// </summary>
        private readonly Stack<System.Tuple<Action, IEnumerator<Action>>> executeStack =
            new Stack<System.Tuple<Action, IEnumerator<Action>>>();

        public MatchThread(string name, Match match)
        {
            Name = name;
            Match = match;
        }

        public void PushAction(Action action)
        {
            // The enumerator is not advanced here; its first MoveNext happens in Run.
            executeStack.Push(System.Tuple.Create(action, action.GetEnumerator()));
        }

        public void Run()
        {
            lock (executeStack)
            { 
                while (executeStack.Count > 0 && !Match.MatchDisposed)
                {
                    var (act, enumerator) = executeStack.Peek();

                    if (enumerator.MoveNext())
                    {
                        var action = enumerator.Current;
                        var wait = true;

                        switch (action)
                        {
                            // A blocking wait for one reply: older pending counters are dropped so
                            // only this one is outstanding, and Run returns.
                            case WaitForResponseAction wra:
                                pendingResponses.Clear();
                                pendingResponses[wra.Counter] = new ResponseInfo(wra.Counter, wra.PlayerEntity, null);
                                break;
                            // Registers a counter without clearing others or pausing, so several
                            // players can be asked at once; the action is then pushed like any
                            // other.
                            case ParallelResponseAction pra:
                                pendingResponses[pra.Counter] =
                                    new ResponseInfo(pra.Counter, pra.PlayerEntity, null);
                                wait = false;
                                break;
                            // These markers and a null yield leave wait true, so Run returns
                            // without pushing them, and the next Run calls MoveNext on the same
                            // enumerator.
                            case WaitForParallelResponse _:
                                break;
                            case WaitForTimeAction _:
                                break;
                            case null:
                                break;
                            default:
                                wait = false;
                                break;
                        }

                        if (wait)
                            return;

                        // The child takes the parent's context and goes on top, so it runs to
                        // completion before the parent resumes.
                        action = action.InheritContext(act);
                        executeStack.Push(System.Tuple.Create(action, action.GetEnumerator()));
                        continue;
                    }

                    executeStack.Pop();
                }
            }
        }

        public bool HasPendingResponses()
            => pendingResponses.Values.Any(x => x.ResponseMessage == null);

        public bool HasPendingResponse(int selectionCounter)
            => pendingResponses.TryGetValue(selectionCounter, out var pending) &&
               pending.ResponseMessage == null;

        public PlayerEntity GetPlayerEntityForCounter(int selectionCounter)
        {
            pendingResponses.TryGetValue(selectionCounter, out var pending);
            return pending.PlayerEntity;
        }

        public int GetCounterForPlayerEntity(PlayerEntity player)
        {
            // Returns the first match in the dictionary's enumeration order, or -1 when the player
            // has no pending counter.
            foreach (var val in pendingResponses)
            {
                if (val.Value.PlayerEntity == player)
                    return val.Key;
            }

            return -1;
        }

        public bool ConsumeCounter(int counter, object message)
        {
            // Only the first reply to a pending counter is kept; a second reply, or one for an
            // unknown counter, returns false and changes nothing.
            if (pendingResponses.TryGetValue(counter, out var pending) && pending.ResponseMessage == null)
            {
                pendingResponses[counter] = new ResponseInfo(pending.Counter, pending.PlayerEntity, message);
                lastResponse = counter;
                return true;
            }

            return false;
        }

        public IEnumerable<object> AlreadyHandledCounter(int counter)
        {
            // Null, not an empty sequence, means nothing was ever taken for this counter.
            if (!completedResponses.TryGetValue(counter, out var responses) || responses == null)
                return null;

            return responses.Select(a => a.ResponseMessage);
        }

        public object GetResponse(int selectionCounter)
        {
            // The counter stops being pending here; if it was not pending, info is the default
            // struct, so an entry with null player and message is still recorded and null
            // returned.
            pendingResponses.TryRemove(selectionCounter, out var info);
            var responses = completedResponses.TryGetValue(selectionCounter, out var completed)
                ? completed
                : Enumerable.Empty<ResponseInfo>();

            completedResponses[selectionCounter] = responses.Append(info).ToArray();
            
            return info.ResponseMessage;
        }

        public void Clear()
        {
            executeStack.Clear();
            pendingResponses.Clear();
        }

        public string DebugInfo()
        {
            var inner = string.Join(", ", executeStack?.Select(a => a.Item1?.ToString() ?? "<null act>")
                                                      .ToArray() ?? Enumerable.Empty<string>());
            return $"MatchThread({inner})";
        }
    }
}
