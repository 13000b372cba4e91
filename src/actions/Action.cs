/*
 * Base for every game step. Enumerating an action runs execute, which yields child actions for the
 * engine to run in turn, so actions nest into trees. Each action keeps its match and a Context
 * that carries the source, target and parameters down the tree. Undo wraps the sequence from undo,
 * which is empty unless a subclass overrides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soldedex.json.events;
using Soldedex.context;
using Soldedex.triggers;
using Soldedex.entities;
using Soldedex.events;
using Soldedex.messages;
using Soldedex.json;
using Soldedex.attributes;
using Soldedex.utils.ids;

namespace Soldedex.actions {
  public abstract class Action : IEnumerable<Action> {
    public readonly Match Match;

    public Dictionary<EntityID, Entity> Entities => this.Match.Entities;
    public EventReactor EventReactor => this.Match.EventReactor;
    public Context context;

    bool succeeded = true;

    public Action(Match m) {
      this.Match = m;
    }

    public bool Succeeded {
      get { return succeeded; }
      protected set { succeeded = value; }
    }

    public Action Undo(Context context) {
      return undo(context).AsAction(this.Match);
    }

    protected virtual IEnumerable<Action> undo(Context context) {
      yield break;
    }

    public abstract IEnumerable<Action> execute();

    public IEnumerator<Action> GetEnumerator() {
      return execute().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return execute().GetEnumerator();
    }

    public Action WithContext(Action action) {
      return WithContext(action.context);
    }

    /// <summary>
    /// A null context is rejected with ArgumentException. If this action already has a context,
    /// CopyParameters is called on the incoming one with the old context so earlier parameters can
    /// carry over. A new Context is then built from the incoming one.
    /// </summary>
    public Action WithContext(Context context) {
      if (context == null) {
        throw new ArgumentException("WithContext called on a null context on " + this);
      }
      if (this.context != null) {
        context.CopyParameters(this.context);
      }
      this.context = new Context(context);
      return this;
    }

    public Action WithContext(Entity source) {
      this.context = new Context(source);
      return this;
    }

    public Action InheritContext(Action action) {
      return InheritContext(action.context);
    }

    /// <summary>
    /// Unlike WithContext, this keeps any context already set and only fills it in when there is
    /// none.
    /// </summary>
    public Action InheritContext(Context context) {
      if (this.context == null) {
        this.context = new Context(context);
      }
      return this;
    }
  }
}
