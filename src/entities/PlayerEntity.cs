/*
 * Models a player as an entity that owns itself and carries an account ID. It reads its AI flag
 * from an attribute. It provides a coroutine that waits on the match thread and then answers a
 * selection with a random default choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using soldedex.archetypes;
using Soldedex.utils.ids;
using Soldedex.attributes;
using Soldedex.entities.ai;
using Soldedex.messages;
using Networking.selection.targetresponse;
using Logging;
using Networking.selection.messages;

namespace Soldedex.entities
{
    public partial class PlayerEntity : Entity
    {
        public readonly AccountID AccountID;
        /// <summary>
        /// Reads the IsAIPlayer attribute, passing false as the value to use when the attribute is
        /// absent.
        /// </summary>
        public bool IsAI => GetAttributeValue(TCAttributes.IsAIPlayer, false);
        public int ConsecutiveAITimeouts;

		/// <summary>
		/// The copy and fresh constructors both set OwningPlayer to the player itself, so anything
		/// asking a player for its owner gets the player back.
		/// </summary>
		public PlayerEntity(PlayerEntity other, AccountID accountID, string name) : base(other, name)
		{
			AccountID = accountID;
			OwningPlayer = this;
		}

		public PlayerEntity(Match m, AccountID accountID, string name): base(m, name) 
        { 
            AccountID = accountID;
            OwningPlayer = this;
        }
        /// <summary>
        /// On deserialization the account ID comes from the serialized owning-player ID, and
        /// SetPlayer(this) is used instead of assigning OwningPlayer.
        /// </summary>
        public PlayerEntity(SerializedEntity se, Match m, Entity parent): base(se, m, parent)
        {
            AccountID = se.OwningPlayerID;
            SetPlayer(this);
        }

        /// <summary>
        /// The base player does nothing before an AI decision and returns a NoopAction; subclasses
        /// override this to act first.
        /// </summary>
        public virtual Soldedex.actions.Action GetPlayerPreAIDecisionAction(SelectionMessage sm)
        {
            return new Soldedex.actions.NoopAction(Match);
        }

        /// <summary>
        /// Runs as a coroutine. It yields once and then polls every frame until the "match" thread
        /// holds a pending response for this selection's counter. Only then does it build a choice
        /// context and call DefaultRandomChoice.
        /// </summary>
        public virtual IEnumerator SelectFrom(SelectionMessage selection, Match match)
        {
            yield return null;
            MatchThread mainThread = match.GetThread(MatchThread.MAIN_THREAD);
            while (!mainThread.HasPendingResponse(selection.Counter))
            {
                yield return null;
            }
            AIChoiceContext context = new AIChoiceContext(Match, selection);
            this.DefaultRandomChoice(selection, context);
            yield break;
        }
    }
}
