/*
 * Data for one guarded edge between two states, with an optional callback.
 */
using UnityEngine;
using System;
public class StateTransition : MonoBehaviour {
  public Func<bool> condition;
  public Action onTransition;
  public State from;
  public State next;
}
