/*
 * Lets a player pick entities from a list that predicates filter, or picks them without asking.
 * SelectedFrom sends the valid targets in a SelectionWithTargetsRequired and checks the reply
 * against them. It auto-selects instead when the choice is forced and the valid set is small
 * enough. TakeFrom never asks; it takes the first matching children of a pile. In both classes,
 * pickTargets must be enumerated before ParseResponse, because that enumeration fills the state
 * ParseResponse reads.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Networking.selection.messages.outgoing;
using Soldedex.actions;
using Soldedex.context.propertiesphrases;
using Soldedex.utils.ids;
using Networking.selection.messages;
using Soldedex.entities;
using Networking.selection.targetresponse;
using Networking.selection.targetinformation;
using Pile = Soldedex.entities.Pile;
using Action = Soldedex.actions.Action;

namespace Soldedex.context.targetpickers {
    public class SelectedFrom : TargetPicker<Entity> {
        /// <summary>
        /// Non-null only after an auto-selection; ParseResponse then returns these entities and
        /// ignores the reply.
        /// </summary>
        protected EntityID[] autoSelected;
        protected Dictionary<TargetStrength, EntityID[]> hintTargetMap;
        protected List<Entity> entities;
        protected int max;
        protected int min;
        protected bool forced;
        protected bool autoSelect;
        protected bool autoForceOuter;
        protected Entity targetEntity;
        
        protected EntityID selectionSource;

        /// <summary>
        /// Filled by pickTargets, so a reply is checked against the set computed when the request
        /// was sent.
        /// </summary>
        private HashSet<EntityID> validTargetIds;
        
        /// <summary>
        /// Pile shortcut: forced, up to one target (max 1), no minimum (-1), and the outer request
        /// is not forced.
        /// </summary>
        public SelectedFrom(Entity pile, Match m)
            : this(pile.Children, m, true, 1, -1, false, null) { }

        protected List<Func<Context, bool>> propertiesPhrases = new List<Func<Context,bool>>();

        public SelectedFrom(IEnumerable<Entity> entities, Match m, bool forced = true, int max = 1,
            int min = -1, bool autoForceOuter = false, Entity targetEntity = null) : base(m) {
            // Copies the sequence into a new list now, so later changes to the source are not
            // seen.
            this.entities = entities.ToList();
            this.forced = forced;
            this.max = max;
            this.min = min;
            this.autoForceOuter = autoForceOuter;
            this.targetEntity = targetEntity;
        }

        public SelectedFrom WithSource(EntityID eid) {
            selectionSource = eid;
            return this;
        }

        public SelectedFrom WithTargetHighlights(Dictionary<TargetStrength, EntityID[]> hintTargetMap) {
            this.hintTargetMap = hintTargetMap;
            return this;
        }

        /// <summary>
        /// Every added predicate must hold for an entity to be valid; if none are added, every
        /// entity in the list is valid.
        /// </summary>
        public SelectedFrom With(Func<Context, bool> propertiesPhrase) {
            propertiesPhrases.Add(propertiesPhrase);
            return this;
        }

        public SelectedFrom WithAutoSelect() {
            autoSelect = true;
            return this;
        }

        public override IEnumerable<Entity> ParseResponse(object response) {
            if (autoSelected != null) {
                return autoSelected.Select(a => Match.Entities[a]);
            }
            SelectionWithTargets swt = response as SelectionWithTargets;
            if (swt != null && swt.selection != null && swt.selection.targetResponses != null) {
                var listResponse = swt.selection.targetResponses.FirstOrDefault() as EntityListTargetResponse;
                if (listResponse == null || listResponse.EntityList == null) {
                    return Enumerable.Empty<Entity>();
                }
                // Recomputes the filters when pickTargets was never enumerated.
                var allowed = validTargetIds ?? new HashSet<EntityID>(FindValidTargets());
                // Only the first target response is read. Nulls, entities that were not offered
                // and duplicates are dropped, then at most max are kept in reply order. For
                // example, max 2 with reply [A, X, A, B, C], where X is invalid, gives [A, B].
                var chosen = listResponse.EntityList.Where(a => a != null && allowed.Contains(a)).Distinct();
                if (max >= 0) {
                    chosen = chosen.Take(max);
                }
                return chosen.Select(a => Match.Entities[a]).ToList();
            }
            return Enumerable.Empty<Entity>();
        }

        private EntityID[] FindValidTargets() {
            return entities.Where(entity => propertiesPhrases.All(allow => allow(context.WithTarget(entity)))).Select(a => a.EntityID).ToArray();
        }

        public override IEnumerable<Action> pickTargets() {
            var validTargets = FindValidTargets();
            validTargetIds = new HashSet<EntityID>(validTargets);
            // Auto-select needs both WithAutoSelect and forced. With no minimum (-1) it fires when
            // the valid count is at most max: with max 2, two valid targets are both selected,
            // while three valid targets send a request. Otherwise it fires when the count is at
            // most min, so min 1 with zero valid targets auto-selects nothing.
            if (autoSelect && forced) {
                if ((min == -1 && validTargets.Length <= max) ||
                    validTargets.Length <= min) {
                    autoSelected = validTargets.ToArray();
                    yield break;
                }
            }
            if (!selectionCounter.HasValue) {
                selectionCounter = Match.GetNextSelectionCounter();
            }
            // The inner Forced carries forced and the outer Forced carries autoForceOuter, so the
            // two are set independently. SourceID falls back to the context source when WithSource
            // was not called.
            yield return new SelectionWithTargetsRequired {
                Counter       = selectionCounter.Value,
                IgnoreFirst   = true,
                TargetMap     = new Dictionary<EntityID, TargetInformation[]> {
                    {
                        (targetEntity != null ? targetEntity.EntityID :
                            (context.Source.OwningPlayer == null ? context.Source.EntityID : context.Source.OwningPlayer.EntityID)),
                        new TargetInformation[] {
                            new EntityListTargetInformation {
                                ValidTargets      = validTargets,
                                NumberToSelect    = max,
                                MinimumToSelect   = min,
                                Forced            = forced,
                                TargetPrompt      = Prompt,
                                OverrideKind      = Kind ?? "EntityListTargetInformation",
                                HintTargetMap     = hintTargetMap ?? new Dictionary<TargetStrength, EntityID[]>(),
                                Attributes        = attributes
                            }
                        }
                    }
                },
                TargetType = Kind,
                Prompt = Prompt,
                Forced = autoForceOuter,
                SourceID = selectionSource ?? context.Source.EntityID
            }.SendTo(context, Match);
        }
    }

    /// <summary>
    /// Takes the first matching child of the pile without sending any request to the player.
    /// </summary>
    public class SingleFrom : TakeFrom {
        public SingleFrom(Entity pile, Match m) : base(1, pile, m) {}
    }

    public class TakeFrom : TargetPicker<Entity> {
        private int number;
        private Entity pile;
        private List<Func<Context, bool>> propertiesPhrases = new List<Func<Context,bool>>();

        public TakeFrom(int number, Entity pile, Match m) : base(m) {
            this.number = number;
            this.pile = pile;
        }

        public TakeFrom With(Func<Context, bool> propertiesPhrase) {
            propertiesPhrases.Add(propertiesPhrase);
            return this;
        }

        public TakeFrom With(PropertiesPhrase propertiesPhrase) {
            propertiesPhrases.Add(propertiesPhrase.Evaluate);
            return this;
        }

        private List<Entity> choice = new List<Entity>();

        /// <summary>
        /// Ignores the reply and returns what pickTargets took; the result is empty until
        /// pickTargets has been enumerated.
        /// </summary>
        public override IEnumerable<Entity> ParseResponse(object response) {
            foreach (var entity in choice) {
                yield return entity;
            }
        }

        public override IEnumerable<Action> pickTargets() {
            var cards = pile.Children.Where(card => propertiesPhrases.All(allow => allow(context.WithTarget(card))));
            // A negative number takes every match, so -1 on a pile with five matching children
            // gives all five; 2 gives the first two in pile order.
            if (number >= 0) {
                cards = cards.Take(number);
            }
            choice = cards.ToList();
            yield break;
        }
    }
}
