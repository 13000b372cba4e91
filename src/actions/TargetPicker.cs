/*
 * Base for actions that ask a player to pick targets and then run one wrapped action per target.
 * Subclasses supply pickTargets, which sends the selection, and ParseResponse, which turns the
 * stored response into targets. Execution sends the selection, waits while the match reports the
 * counter pending, notifies the match, parses the response, and runs the wrapped action once per
 * target. Undo replays those runs in reverse order.
 */
using System.Collections.Generic;
using System.Linq;
using Soldedex.attributes;
using Soldedex.context;
using Soldedex.entities;
using Soldedex.messages;
using Soldedex.triggers;
using Networking.selection.messages;
using Soldedex.utils.localization;
using Soldedex.json.events;

namespace Soldedex.actions {
  /**
   * This action allows the player to pick 0 or more targets from a given
   * set of options.
   *
   * This action contains a number of hooks for describing what targets to
   * make available, what verbiage to include and what effects to run on
   * the target once the target action is chosen.
   *
   * The net result that actions that use this action as a parent is that
   * for each target they'll be instantiated using WithContext (.WithTarget)
   * and run so they can process that target.
   */
  public abstract class TargetPicker<T> : Action {
    /// <summary>
    /// The action run once per target. PickingFor must set it before any target is parsed.
    /// </summary>
    Action action;
    public readonly bool waitForResponse;
    /// <summary>
    /// Only WithSelectionCounter sets this. When it is null, execution skips waiting and hands
    /// ParseResponse a null response.
    /// </summary>
    protected int? selectionCounter;

    protected MutableAttributes attributes;

    /**
     * Takes the specified response and returns the targets it names.
     */
    public abstract IEnumerable<T> ParseResponse(object response);

    public abstract IEnumerable<Action> pickTargets();

    protected TargetPicker(Match m) : this(m, true) {
    }

    /// <summary>
    /// Every applied target in order, kept so that undo can walk them back.
    /// </summary>
    readonly List<T> targets = new List<T>();

    protected TargetPicker(Match m, bool waitForResponse) : base(m) {
      this.waitForResponse = waitForResponse;
    }

    public int? GetSelectionCounter() {
      return selectionCounter;
    }

    public TargetPicker<T> PickingFor(Action action) {
      this.action = action;
      return this;
    }

    /**
     * Returns the message that should be sent to the client in order to
     * perform the selection
     */
    public virtual SelectionMessage GetSelectionMessage() {
      return null;
    }

    /**
     * Represents the LocalizableText to give to the client.
     */
    public LocalizableTextVariables Prompt { get; private set; }

    public TargetPicker<T> WithPrompt(string prompt) {
      this.Prompt = new LocalizableTextVariables(prompt);
      return this;
    }

    public TargetPicker<T> WithTargetContext(Context context) {
      WithContext(context);
      return this;
    }

    public TargetPicker<T> WithTargetContext(Entity source) {
      WithContext(source);
      return this;
    }

    public TargetPicker<T> WithPrompt(LocalizableTextVariables prompt) {
      this.Prompt = prompt;
      return this;
    }

    public string Kind { get; private set; }

    public TargetPicker<T> WithKind(string kind) {
      this.Kind = kind;
      return this;
    }

    public TargetPicker<T> WithSelectionCounter(int selectionCounter) {
      this.selectionCounter = selectionCounter;
      return this;
    }

    /// <summary>
    /// Creates the attribute set on first use, then stores the value built by the definition's
    /// factory.
    /// </summary>
    public void Has<T0>(AttributeDefinition<T0> attribute, T0 value) {
      if (attributes == null) {
        this.attributes = new MutableAttributes();
      }
      this.attributes.SetAttribute(attribute.Factory(value));
    }

    public sealed override IEnumerable<Action> execute() {
      // When waiting, the picking actions run as one nested action. Otherwise each picking action
      // is enumerated here and its children are yielded directly into this sequence.
      if (waitForResponse) {
        yield return pickTargets().AsAction(this.Match);
      }
      else {
        foreach (var action in pickTargets()) {
          foreach (var subAction in action) {
            yield return subAction;
          }
        }
      }

      if (selectionCounter != null) {
        // Yields null on each pass while the match still reports a pending response for this
        // counter.
        while (Match.HasPendingResponse(selectionCounter.Value)) {
          yield return null;
        }

        yield return Match.NotifySelectionFinished(selectionCounter.Value, this.context.Source.OwningPlayer);
      }

      var response = selectionCounter == null ? null : Match.GetSelectionResponse(selectionCounter.Value);

      // Success means at least one target was parsed. An empty response leaves the picker failed,
      // which, for example, stops a CostedAction from paying its cost.
      Succeeded = false;

      foreach (var target in ParseResponse(response)) {
        Succeeded = true;

        targets.Add(target);
        // The same action instance gets a new context for each target. With targets A and B, it
        // runs with A and then with B.
        yield return action.WithContext(this.context.WithTarget(target));
      }
    }

    protected override IEnumerable<Action> undo(Context context) {
      // Reverses in place so undo runs B then A, then reverses back so the list keeps its original
      // order. The second reverse happens only if this sequence is enumerated to the end.
      targets.Reverse();
      foreach (var target in targets) {
        yield return action.Undo(context.WithTarget(target));
      }

      targets.Reverse();
    }
  }
}
