/*
 * Describes a match's setup and drives the running match. MatchInitData carries the JSON-named
 * setup fields, options and player list; Configure copies its identity, splits players into human
 * and AI account arrays and seeds both random sources. Actions run on named MatchThreads, and the
 * first Run also builds the message router that Write depends on. Outgoing events pass through
 * DispatchMessage, which under WriteLock appends them to each human's saved display actions before
 * handing them to the installed dispatcher. The save methods update SaveData in place and block on
 * injected persistence delegates, which are skipped when unset; subclasses supply results,
 * resignation handling and player lookup.
 */
using System;
using System.Collections.Generic;
using Soldedex.actions;
using Soldedex.events;
using Soldedex.entities;
using Soldedex.json.events;
using Soldedex.messages.sequence;
using Soldedex.messages;
using System.Linq;
using System.Threading.Tasks;
using Soldedex.context;
using Networking.selection.messages;
using Soldedex.messageRouters;
using Soldedex.utils.ids;
using Soldedex.attributes;
using Soldedex.data;
using JsonFx.Json;
using Action = Soldedex.actions.Action;


namespace Soldedex {

    [Serializable]
    public class MatchInitData {
        [JsonName("gameID")]
        public GameID gameID;
        [JsonName("currentTurnPlayer")]
        public AccountID currentTurnPlayer;
        [JsonName("gameState")]
        public SerializedGameState gameState;
        [JsonName("createdAt")]
        public long createdAt;
        [JsonName("options")]
        public Dictionary<string, string> options = new Dictionary<string, string>();
        [JsonName("saveData")]
        public SaveData saveData;
        [JsonName("players")]
        public List<PlayerMatchInitData> players = new List<PlayerMatchInitData>();
        /// <summary>
        /// Set to the tick count when the object is built, so each new instance, copies included,
        /// gets its own seed unless one is assigned. Configure treats 0 as no seed.
        /// </summary>
        public int randomSeed = Environment.TickCount;
        public string deviceUniqueIdentifier;

        public MatchInitData() { }

        public MatchInitData(GameID gid) : this() {
            gameID = gid;
        }

        /// <summary>
        /// Option entries are copied one by one and each player is cloned, so changes to the copy's
        /// lists leave the source untouched. Fields not set here keep their initializer values, so
        /// randomSeed becomes a new tick count rather than the source's seed.
        /// </summary>
        public MatchInitData(MatchInitData other) {
            if (other.options != null) {
                foreach (var kvp in other.options) {
                    options.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (var p in other.players) {
                AddPlayer(p.Clone());
            }
            deviceUniqueIdentifier = other.deviceUniqueIdentifier;
        }

        public virtual MatchInitData Clone() {
            return new MatchInitData(this);
        }

        public void AddPlayer(PlayerMatchInitData p) {
            players.Add(p);
        }

        /// <summary>
        /// Recreates the dictionary if it has been set to null, and replaces any existing value for
        /// the same key.
        /// </summary>
        public void AddOption(string key, string val) {
            if (options == null) {
                options = new Dictionary<string, string>();
            }
            options[key] = val;
        }

        /// <summary>
        /// Returns defaultValue when options is null or lacks the key. A stored value is returned
        /// as it is, even an empty string.
        /// </summary>
        public string ValueForOption(string key, string defaultValue) {
            if (options == null) {
                return defaultValue;
            }
            if (options.ContainsKey(key) == false) {
                return defaultValue;
            }
            return options[key];
        }

        public AccountID[] GetHumanAccountIDs() {
            return getAccountIDs(true);
        }

        public AccountID[] GetAIAccountIDs() {
            return getAccountIDs(false);
        }

        /// <summary>
        /// Keeps the order of players; an empty player list gives an empty array.
        /// </summary>
        protected virtual AccountID[] getAccountIDs(bool isHuman) {
            var ids = new List<AccountID>();
            foreach (var player in players) {
                if (player.isHuman == isHuman) {
                    ids.Add(player.accountID);
                }
            }
            return ids.ToArray();
        }
		
		public override string ToString() {
			return "[MatchInitData " + gameID + " players:"+players.Count + " resuming:"+(gameState!=null) + "]";
		}
    }

	
	
	public abstract class Match {
		public bool MatchDisposed = false;
		
		/// <summary>
		/// One thread per name, created on the first request by GetThread and reused by later calls
		/// with the same name.
		/// </summary>
		Dictionary<string, MatchThread> threads = new Dictionary<string, MatchThread>();
		public MatchThread GetThread(string name) {
			MatchThread t;
			if (!threads.TryGetValue(name, out t)) {
				t = new MatchThread(name, this);
				threads[name] = t;
			}
			return t;
		}
		
		
		
		
		public SoldedexRandom Random { get; private set; }
        public System.Random SelectionRandom { get; private set; }
        public GameID GameID { get; private set; }
        public AccountID[] HumanAccountIDs { get; protected set; }
        public AccountID[] AIAccountIDs { get; private set; }
        public AccountID ActiveAccountID { get; set; }
        public MatchInitData matchInitData { get; private set; }
		
        public Dictionary<AccountID, SelectionMessage> ActiveSimultaneousAccounts = new Dictionary<AccountID, SelectionMessage>();

		private Action<AccountID, DWDEvent> messageDispatcher;
		
		public readonly Dictionary<EntityID, Entity> Entities = new Dictionary<EntityID, Entity>();
		public readonly EventReactor EventReactor = new EventReactor();
		
        public long startTime = UnixTimeUtil.ToUnixTimeMilliseconds(DateTime.Now);
		
		public Entity Playmat;
		
		


		public Dictionary<string, string> GameOptions;
		protected MainMessageRouter MessageRouter { get; set; }
		
		public bool forceGameOver;

        public SaveData SaveData;
       
        Func<SaveData, bool, Task> WriteSaveData;
        Func<SaveData, Task> WriteNewSaveData;

        Func<SerializedGameState, AccountID, Task> WritePlayerResignedState;

		
        Func<SaveData, AccountID, IEnumerable<AccountID>, Task> WriteSimultaneousSaveData;
        Func<string, AccountID, Task> PlayerNotifier;
		public SelectionMessage LastSelectionMessage;
        public TimerID TimerID;
        public abstract Action GetGameResults();
        public abstract void HandleResignGame();
        public abstract void HandleIdleResignFromGame(AccountID accountID);
		public abstract Action GetPreAIDecisionAction(SelectionMessage selection);

        public virtual Action PreProcessPlayerChoice(SelectionMessage selection) {
            return new NoopAction(this);
        }
        public virtual Action PreProcessPlayerChoiceWithPlayer(SelectionMessage selection, PlayerEntity player) {
            return new NoopAction(this);
        }

        public bool UseTimers { get; protected set; }
        public string TimerType = "";

        public readonly object WriteLock = new object();

        /// <summary>
        /// Must run before the match is used, because most members read matchInitData or the fields
        /// set here. A seed of 0 gives unseeded generators; any other seed goes to both generators,
        /// so runs with the same seed that make the same calls draw the same values. UseTimers is
        /// reset to false, so a subclass can turn it on after calling this.
        /// </summary>
        public virtual void Configure(MatchInitData mid) {
			this.matchInitData = mid;
            GameID = matchInitData.gameID;
            HumanAccountIDs = matchInitData.GetHumanAccountIDs();
            AIAccountIDs = matchInitData.GetAIAccountIDs();
            GameOptions = matchInitData.options;
            UseTimers = false;

            Random = matchInitData.randomSeed == 0 ? new SoldedexRandom() : new SoldedexRandom(matchInitData.randomSeed);
            SelectionRandom = matchInitData.randomSeed == 0 ? new System.Random() : new System.Random(matchInitData.randomSeed);
		}

        public string MatchType {
            get {
                return matchInitData.ValueForOption(TCGameOptions.MatchType, "Unknown");
            }
        }
		
		/// <summary>
		/// These flags compare the stored string exactly with "True", so "true" and the "false"
		/// default both read as off.
		/// </summary>
		public virtual bool IsTutorial { get {
            return matchInitData.ValueForOption(TCGameOptions.IsTutorial, "false") == "True";
        } }
		
		public virtual bool IsPassAndPlay { get {
			return matchInitData.ValueForOption(TCGameOptions.IsPassAndPlay, "false") == "True";
		} }
		public virtual bool IsPBM { get {
			return matchInitData.ValueForOption(TCGameOptions.IsPBM, "false") == "True";
		} }
		/// <summary>
		/// With no MatchType option this reports true, while MatchType reports "Unknown". IsFriend
		/// and IsLive need the exact stored value.
		/// </summary>
		public virtual bool IsSolo { get {
			return matchInitData.ValueForOption(TCGameOptions.MatchType, "Solo") == "Solo";
		} }
		public virtual bool IsFriend { get {
			return matchInitData.ValueForOption(TCGameOptions.MatchType, "") == "Friend";
		} }
		public virtual bool IsLive { get {
			return matchInitData.ValueForOption(TCGameOptions.MatchType, "") == "Live";
		} }
		public virtual bool IsCampaign { get {
			return matchInitData.ValueForOption(TCGameOptions.IsCampaign, "false") == "True";
		} }
        /// <summary>
        /// All returns true for an empty player list.
        /// </summary>
        public bool IsAIOnly {get {
            return matchInitData.players.All(p => p.isHuman == false);
        }}
       

        /// <summary>
        /// The saved active-player list holds only human account IDs, in orderedPlayers order. The
        /// turn number starts at 0, and both timestamps are the match start time. The call blocks
        /// until the write task finishes.
        /// </summary>
        public void SaveInitialState(AccountID firstPlayer, SerializedGameState startingGameState, List<PlayerInfoSaveData> orderedPlayers) {
            var scenarioID = matchInitData.ValueForOption(TCGameOptions.Scenario, "");
            SaveData = new SaveData(GameID, startingGameState, firstPlayer, 
                orderedPlayers.Where(p => p.IsHuman).Select(p => p.AccountID).ToList(), 0, startTime, startTime, orderedPlayers, scenarioID, MatchType);
            WriteNewSaveData?.Invoke(SaveData).Wait();
        }

        public void SetPlayerResignedState(SerializedGameState gameState, AccountID resigningPlayerID) {
            WritePlayerResignedState?.Invoke(gameState, resigningPlayerID).Wait();
        }
        /// <summary>
        /// A null completedTurnPlayer means the state is a shared snapshot, so it becomes every
        /// player's lastState. Otherwise only that player's lastState and display actions change,
        /// and an account with no saved state is ignored. The first waiting player becomes
        /// activePlayer, or null when none wait. A null gameState leaves stored states unchanged,
        /// while the turn and timestamps still update.
        /// </summary>
        public void SaveSimultaneousPlayers(AccountID completedTurnPlayer, IEnumerable<AccountID> waitingForPlayers, SerializedGameState gameState, int turn) {
            if (completedTurnPlayer != null) {
                PlayerSaveData psd;
                if (SaveData.playerStates.TryGetValue(completedTurnPlayer, out psd)) {
                    if (gameState != null) {
                        psd.lastState = gameState;
                    }
                    psd.displayActions.Clear();
                }
            } else {
                if (gameState != null) {
                    foreach (var kvp in SaveData.playerStates) {
                        kvp.Value.lastState = gameState;
                    }
                }
            }            
            SaveData.activePlayer = waitingForPlayers.FirstOrDefault();
            if (gameState != null) {
                SaveData.currentState = gameState;
            }
            SaveData.turnNumber = turn;
            SaveData.createdAt = startTime;
            SaveData.lastPlayed = UnixTimeUtil.ToUnixTimeMilliseconds(DateTime.Now);
            WriteSimultaneousSaveData?.Invoke(SaveData, completedTurnPlayer, waitingForPlayers).Wait();
        }

        public void SendNotificationToPlayer(AccountID playerToNotify, string message) {
            PlayerNotifier?.Invoke(message, playerToNotify).Wait();
        }

        /// <summary>
        /// Same bookkeeping as SaveSimultaneousPlayers, but with one next player. With
        /// clearDisplayActions false, the finishing player's lastState and display actions are both
        /// left as they are, so its queued actions survive this save. startOfTurn is only passed on
        /// to the writer.
        /// </summary>
        public void SavePlayerTurn(AccountID completedTurnPlayer, AccountID nextPlayer, SerializedGameState gameState, int turn, bool startOfTurn = false, bool clearDisplayActions = true) {
            if (completedTurnPlayer != null) {
                PlayerSaveData psd;
                if (SaveData.playerStates.TryGetValue(completedTurnPlayer, out psd)) {
                    if (gameState != null && clearDisplayActions) {
                        psd.lastState = gameState;
                    }
                    if (clearDisplayActions) {
                        psd.displayActions.Clear();
                    }
                }
            } else {
                if (gameState != null) {
                    foreach (var kvp in SaveData.playerStates) {
                        kvp.Value.lastState = gameState;
                    }
                }
            }            
            SaveData.activePlayer = nextPlayer;
            if (gameState != null) {
                SaveData.currentState = gameState;
            }
            SaveData.turnNumber = turn;
            SaveData.createdAt = startTime;
            SaveData.lastPlayed = UnixTimeUtil.ToUnixTimeMilliseconds(DateTime.Now);
            WriteSaveData?.Invoke(SaveData, startOfTurn).Wait();
        }

		/// <summary>
		/// The router is built once, on the first Run, with the resign and timer subrouters. The
		/// four timer message names share one TimerMessageRouter instance.
		/// </summary>
		public void Run(string threadName, Action action) {
			if (MessageRouter == null) {
				MessageRouter = new MainMessageRouter(this);
				MessageRouter.InstallSubrouter("ResignPBMGame", new ResignMatchRouter(this));
				var timerRouter = new TimerMessageRouter(this);
				foreach (var name in new[] { TimerMessageRouter.SET_TIMER_MSG_NAME, TimerMessageRouter.CLEAR_TIMER_MSG_NAME, TimerMessageRouter.SET_SIMULTANEOUS_TIMER_MSG_NAME, TimerMessageRouter.CLEAR_SIMULTANEOUS_TIMER_MSG_NAME }) {
					MessageRouter.InstallSubrouter(name, timerRouter);
				}
			}
			
			// The root is the first entity without a parent, in the dictionary's enumeration
			// order. With no entities it is null.
			var root = Entities.Values.FirstOrDefault(a => a.Parent == null);
			action.InheritContext(new Context(root));

			
			var thread = GetThread(threadName);
			thread.PushAction(action);
			thread.Run();
		}

        /// <summary>
        /// Dictionary messages are routed by their "name" entry, and the name is null if that entry
        /// is missing. Any other message is routed by its runtime type name, so a SelectionMessage
        /// instance goes by "SelectionMessage". Run must have been called once before this, since
        /// MessageRouter is created there.
        /// </summary>
        public virtual void Write(object message, AccountID accountID = null) {
			string msgName = null;
			if (message is IDictionary<string,object> dictionary) {
				object outv;
				if (dictionary.TryGetValue("name", out outv)) {
					msgName = outv.ToString();
				}
			} else {
				msgName = message.GetType().Name;
			}
			MessageRouter.Handle(message, msgName, accountID);
        }

        /// <summary>
        /// Whatever is queued on the main thread is dropped first, so the results action runs next
        /// instead of waiting behind earlier work.
        /// </summary>
        public void Resign() {
            var thread = GetThread(MatchThread.MAIN_THREAD);
            thread.Clear();
            HandleResignGame();
            var winningResultsAction = GetGameResults();
            thread.PushAction(winningResultsAction.InheritContext(new Context(Playmat)));
            thread.Run();
        }

        /// <summary>
        /// Sequence messages that carry a full SerializedGameState are kept out of the saved
        /// display actions. The save methods store states in lastState and currentState instead.
        /// </summary>
        protected virtual bool validForDisplayAction(DWDEvent message) {
            if (message is SequenceMessage sm) {
                if (sm.Msg is SerializedGameState) {
                    return false;
                }
            }
            return true;
        }

        public void DispatchMessage(AccountID accountID, DWDEvent message) {
            try {
                // WriteLock keeps concurrent dispatches from interleaving their display-action
                // appends and dispatcher calls.
                lock(WriteLock) {
					if (SaveData != null) {
						// A null account means a broadcast, which is recorded for every human
						// account. A targeted message is recorded only for a non-AI player that
						// has saved state.
						if (accountID == null) {
							if (validForDisplayAction(message)) {
								for (var i = 0; i < HumanAccountIDs.Length; i++) {
									SaveData.playerStates[HumanAccountIDs[i]].displayActions.Add(message);
								}
							}
						} else {
							PlayerSaveData psd;
							if (!GetPlayerEntity(accountID).IsAI && validForDisplayAction(message) && SaveData.playerStates.TryGetValue(accountID, out psd)) {
								psd.displayActions.Add(message);
							}
						}
					}
					if (messageDispatcher != null) {
						messageDispatcher(accountID, message);
					}
					// Each selection sent out is remembered as LastSelectionMessage, after it has
					// been dispatched.
					if (message is SequenceMessage sequence && sequence.Msg is SelectionMessage selection) {
                        LastSelectionMessage = selection;
					}
				}
            } catch (Exception e) {
				// Any exception, from recording or from the dispatcher, is logged here and not
				// rethrown, so callers never see a failed dispatch.
				Logging.Debug.LogException(e);
            }
        }

        public void SetMessageDispatcher(Action<AccountID, DWDEvent> dispatcher) {
            messageDispatcher = dispatcher;
        }

        public void SetWriteSaveData(Func<SaveData, bool, Task> writeSaveData) {
            WriteSaveData = writeSaveData;
        }
        
        public void SetWriteSimultaneousSaveData(Func<SaveData, AccountID, IEnumerable<AccountID>, Task> writeSimultaneousSaveData) {
            WriteSimultaneousSaveData = writeSimultaneousSaveData;
        }

        public void SetWritePlayerResignedState(Func<SerializedGameState, AccountID, Task> writePlayerResignedData) {
            WritePlayerResignedState = writePlayerResignedData;
        }

        public void SetWriteNewSaveData(Func<SaveData, Task> saveData) {
            WriteNewSaveData = saveData;
        }

        public void SetSaveData(SaveData data) {
            SaveData = data;
        }

        public void SetNotifier(Func<string, AccountID, Task> notifier) {
            PlayerNotifier = notifier;
        }
		
		public virtual int GetTimerForSelection(PlayerEntity player, SelectionMessage message) {
			return 60;
		}

        /// <summary>
        /// Hands out rising, non-consecutive counters: the stored value is returned, and the
        /// attribute moves ahead by a random step from 2 to 14. Example: with 5 stored and a draw
        /// of 7, the call returns 5 and stores 12. A missing attribute starts at 1, and a negative
        /// value is treated as 1. Playmat must be set.
        /// </summary>
        public int GetNextSelectionCounter()
        {
            int currentValue = Playmat.GetAttributeValue<int>(TCAttributes.SelectionCounter, 1);
            if (currentValue < 0)
            {
                currentValue = 1;
            }
            int next = SelectionRandom.Next(2, 15);
            Playmat.SetAttribute<int?>(TCAttributes.SelectionCounter, currentValue + next);

            return currentValue;
        }
        /// <summary>
        /// Before the first Run there is no router, so no response is pending and
        /// GetSelectionResponse returns null.
        /// </summary>
        public bool HasPendingResponse(int selectionCounter) {
            if (MessageRouter == null) {
                return false;
            }
            return MessageRouter.HasPendingResponse(selectionCounter);
        }
        public object GetSelectionResponse(int selectionCounter) {
            return MessageRouter?.GetSelectionResponse(selectionCounter);
        }

        public virtual Action NotifySelectionFinished(int counter, PlayerEntity selectingPlayer) {
            return new NoopAction(this);
        }

        /// <summary>
        /// Adds "device_id" only when a device identifier was supplied; otherwise dict is left
        /// unchanged.
        /// </summary>
        public void AddDeviceIDForAnalyticsIfOfflineMatch(Dictionary<string, object> dict) {
            if (!string.IsNullOrEmpty(matchInitData.deviceUniqueIdentifier)) {
                dict["device_id"] = matchInitData.deviceUniqueIdentifier;
            }
        }


        public abstract PlayerEntity GetPlayerEntity(AccountID accountID);
	    public abstract Entity CreateEntity(SerializedEntity se, Match m, Entity parent);
	    public abstract T GetPlayerByIndex<T>(int index) where T : PlayerEntity;
        public abstract void AddPlayer(PlayerEntity player);
	    
	}	
}
