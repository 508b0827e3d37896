/*
 * Holds a set of State children and tracks the current one; the current setter calls onLeave on
 * the old state, then onEnter on the new one. UpdateState runs the current state's update and
 * transition checks, then keeps following transitions in the same call until a state returns none.
 * Adding or removing a transition throws unless both states name this machine as theirs.
 */
using UnityEngine;
using System;

public class StateMachine : MonoBehaviour {
  public State _current;

  public State current {
    get {
      return _current;
    }
    set {
      if (_current != null && _current.onLeave != null) {
        _current.onLeave();
      }
      if (value != null && value.onEnter != null) {
        value.onEnter();
      }
      // The field is set after onEnter, so code in onEnter still sees the old state as current.
      _current = value;
    }
  }
  public State CreateState(string name, System.Action onUpdate = null) {
    var stateGameObject = new GameObject(name);
    stateGameObject.transform.parent = transform;
    var state = stateGameObject.AddComponent<State>();
    state.stateMachine = this;
    state.onUpdate = onUpdate;
    return state;
  }
  public StateTransition AddTransition(State from, State to, Func<bool> condition, Action onTransition = null) {
    ThisMachineCheck(from);
    ThisMachineCheck(to);
    return from.AddTransition(to, condition, onTransition);
  }
  private void ThisMachineCheck(State state) {
    if (state.stateMachine != this) {
      throw new Exception("State not belong to this machine :" + state.gameObject.name);
    }
  }
  public StateTransition[] AddTransitions(
    (State from, State to, Func<bool> condition, Action onTransition)[] transitions
    ) {
    var result = new StateTransition[transitions.Length];
    for(var i = 0;i < transitions.Length; i++) {
      // The tuples are added in order, so if a check throws partway, the earlier transitions stay
      // added.
      var (from, to, condition, onTransition) = transitions[i];
      result[i] = AddTransition(from, to, condition, onTransition);
    }
    return result;
  }
  public void RemoveTransition(State from, State to) {
    ThisMachineCheck(from);
    ThisMachineCheck(to);
    from.RemoveTransition(to);
  }

  public void UpdateState()
  {
    // Unity's bool conversion also treats a destroyed State as missing.
    if (!current) {
      return;
    }
    var state = current.UpdateState();
    // Each newly entered state runs its onUpdate and conditions in the same call, so A to B to C
    // can all happen within one frame.
    while(state != null) {
      current = state;
      state = current.UpdateState();
    }
  }
}
