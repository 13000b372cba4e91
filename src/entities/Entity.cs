/*
 * Base node of the match's object tree. Each entity has an id, registers itself in match.Entities,
 * and keeps an ordered child list along with a back-link to its parent; MoveTo keeps both sides in
 * step. Serialize writes the subtree recursively, and the SerializedEntity constructor rebuilds it
 * through match.CreateEntity, so the two must mirror each other. The displayed name comes from the
 * Name attribute, falling back to Name.
 */
namespace Soldedex.entities {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using soldedex.archetypes;
	using Soldedex.actions;
	using Soldedex.attributes;
	using Soldedex.json.events;
	using Soldedex.messages;
	using Soldedex.utils.ids;
	using Soldedex.utils.localization;
	using Utils;

	public class Entity : ObjectAttributes {
		public readonly string Name;
		public PlayerEntity? OwningPlayer;
		public Entity? Parent { get; private set; }
		public readonly Match Match;
		public readonly EntityID EntityID;

		private List<Entity> children = new List<Entity>();

		public virtual Archetype? GetArchetype() {
			return null;
		}

		/// <summary>
		/// Takes over other's id, parent and the same child list object rather than a copy, then
		/// repoints every child's Parent to the new entity. The parent's child list still holds
		/// other.
		/// </summary>
		public Entity(Entity other, string name) : base(other.SerializeAttributes()) {
			EntityID = other.EntityID;
			Name = name;
			Parent = other.Parent;
			this.Match = other.Match;
			OwningPlayer = other.OwningPlayer;
			this.children = other.children;
			foreach(var child in children) {
				child.Parent = this;
			}
		}

		public Entity(Match m, string name) : this(m, null, null, name) { }

		public Entity(SerializedEntity se, Match match, Entity parent) : base(se.Attributes) {
			EntityID = se.EntityID;
			Name = se.EntityName;
			this.Match = match;
			OwningPlayer = se.OwningPlayerID == null ? null : match.GetPlayerEntity(se.OwningPlayerID);
			// Registered before the children are built, so building a child can find this entity
			// by id. An explicit parent wins over a lookup by ParentID, and with neither, Parent
			// stays null.
			this.Match.Entities[this.EntityID] = this;

			if(parent != null) {
				Parent = parent;
			} else if(se.ParentID != null && match.Entities.TryGetValue(se.ParentID, out parent)) {
				Parent = parent;
			}

			foreach (var cse in se.Children) {
				children.Add(match.CreateEntity(cse, match, this));
			}
		}

		public Entity(Match m, PlayerEntity? owningPlayer = null, Archetype? archetype = null, string name = "") : base(archetype) {
			this.Match = m;
			Name = name;
			OwningPlayer = owningPlayer;
			EntityID = new EntityID();
			this.Match.Entities[EntityID] = this;
			// The localizable Name attribute is set from name only when the archetype left it
			// unset.
			if(base.GetAttribute(CoreAttributes.Name.Key) == null) {
				SetAttribute(CoreAttributes.Name, new LocalizableText(name));
			}
		}

		public void ForceParent(Entity parent) { this.Parent = parent; }

		/// <summary>
		/// Recurses, so every descendant gets the same owner.
		/// </summary>
		public void SetPlayer(PlayerEntity player) {
			OwningPlayer = player;
			foreach(var child in Children) {
				child.SetPlayer(player);
			}
		}

		public List<Entity> Children {
			get {
				return this.children;
			}
		}

		public IEnumerable<Entity> Descendents {
			get {
				// Pre-order: the entity itself first, then each child's subtree in child order.
				return this.Only().Concat(children.SelectMany(a => a.Descendents));
			}
		}

		/// <summary>
		/// The old parent drops this entity before the new parent inserts it, so positionInParent
		/// indexes the list after removal. For example, moving the first of three children to
		/// position 2 in the same parent puts it last.
		/// </summary>
		public virtual Entity MoveTo(Entity? newParent, int positionInParent = 0) {
			if (this.Parent != null) { this.Parent.RemoveChild(this); }
			if (newParent != null) { newParent.AddChild(this, positionInParent); }
			this.Parent = newParent;
			return this;
		}

		/// <summary>
		/// Same as the positional overload but appends at the end; a null newParent just detaches
		/// the entity.
		/// </summary>
		public virtual Entity MoveTo(Entity newParent) {
			if (this.Parent != null) { this.Parent.RemoveChild(this); }
			if (newParent != null) { newParent.AddChild(this); }
			this.Parent = newParent;
			return this;
		}

		private void AddChild(Entity child) {
			this.children.Add(child);
		}

		private void AddChild(Entity child, int position) {
			this.children.Insert(position, child);
		}

		private void RemoveChild(Entity child) {
			this.children.Remove(child);
		}

		public virtual SerializedEntity Serialize() {
			// Walks up the parent chain and throws if this entity is its own ancestor, before
			// recursing into the children.
			Entity? parent = Parent;
			while(parent != null) {
				if (parent == this) {
					throw new Exception("Serializing Entity " + Name + " that is it's own ancestor");
				}
				parent = parent.Parent;
			}

			var childList = new List<SerializedEntity>();
			foreach (var child in children) {
				childList.Add(child.Serialize());
			}

			return new SerializedEntity() {
				Attributes = SerializeAttributes(),
				Children = childList.ToArray(),
				EntityID = EntityID,
				EntityName = Name,
				OwningPlayerID = OwningPlayer == null ? null : this.OwningPlayer.AccountID,
				ParentID = Parent == null ? null : this.Parent.EntityID,
			};
		}

		public Soldedex.actions.Action Shuffle() {
			// The shuffle seed is drawn from the match's SelectionRandom, so the new order follows
			// that generator. A Shuffled message for this entity is then sent.
			this.children.Shuffle(seed: Match.SelectionRandom.Next());
			return new Shuffled() { 
				EntityID = EntityID 
			}.Send(Match, true, false);
		}

		public Entity? GetChild(string name) {
			foreach(var child in this.Children) {
				if(child.Name == name) { return child; }
			}
			return null;
		}

		/// <summary>
		/// The List indexer throws ArgumentOutOfRangeException for an index outside the child list.
		/// </summary>
		public Entity ChildAt(int index) {
			return children[index];
		}

		public override string ToString() {
			return this.Name + " [" + this.GetAttribute(CoreAttributes.Name.Key)!.Value + "]";
		}

		string? _entityName = null;
		/// <summary>
		/// Cached on first read. If the Name attribute exists with a null value, it is reset to
		/// Name. A set value yields its LocalizableText ID, and a missing attribute yields Name.
		/// Later attribute changes do not alter the cached value.
		/// </summary>
		public string EntityName {
			get {
				if(_entityName == null) {
					var attr = GetAttribute(CoreAttributes.Name.Key);
					if (attr != null) {
						if(attr.Value == null) {
							_entityName = Name;
							SetAttribute(CoreAttributes.Name, new LocalizableText(Name));
						} else {
							_entityName = ((LocalizableText)attr.Value).ID;
						}
					} else {
						_entityName = Name;
					}
				}
				return _entityName;
			}
		}
	}
}
