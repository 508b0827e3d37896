using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// A node of a StateMachine; its outgoing transitions are checked in list order and the first whose
/// condition holds wins.
/// </summary>
public class State : MonoBehaviour {
  public StateMachine stateMachine;
  public List<StateTransition> transitions = new List<StateTransition>();

  //This methods be called when a state transition to this state, do something here
  public System.Action onEnter;
  //This methods be called when a state transition away from this state, do something here
  public System.Action onLeave;
  //This methods be called when this state update state, do something here like update certain behavior
  public System.Action onUpdate;

  /// <summary>
  /// Each transition gets its own child GameObject named "=&gt;" plus the target's name, so the
  /// graph is visible in the hierarchy.
  /// </summary>
  public StateTransition AddTransition(State next, System.Func<bool> condition, System.Action onTransition = null) {
    var gameObject = new GameObject("=>" + next.gameObject.name);
    var transition = gameObject.AddComponent<StateTransition>();
    transition.transform.parent = this.transform;

    transition.from = this;
    transition.next = next;
    transition.condition = condition;
    transition.onTransition = onTransition;
    transitions.Add(transition);
    return transition;
  }
  /// <summary>
  /// Removes only the first transition to next; further transitions to the same state stay.
  /// </summary>
  public void RemoveTransition(State next) {
    var index = transitions.FindIndex((x) => {
      return x.next == next;
    });
    if(index >= 0) {
      GameObject.Destroy(transitions[index].gameObject);
      transitions.RemoveAt(index);
    }
  }

  /// <summary>
  /// Runs onUpdate before checking transitions, and returns the next state or null, leaving the
  /// switch itself to the machine.
  /// </summary>
  public State UpdateState() {
    if(onUpdate != null) {
      onUpdate();
    }
    for (var i = 0; i < transitions.Count; i++) {
      StateTransition transition = transitions[i];
      if (transition.condition()) {
        print("State Transition: " + gameObject.name + " => " + transition.next.gameObject.name);
        if (transition.onTransition != null) {
          transition.onTransition();
        }
        return transition.next;
      }
    }
    return null;
  }
}
