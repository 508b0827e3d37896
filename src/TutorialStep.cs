/*
 * A reversible tutorial step. StepStart disables, deactivates, enables and activates the listed
 * objects, and moves listed sorting groups to a given layer and order while saving their old
 * values. StepEnd applies the opposite states and restores the saved sorting values, so each
 * StepEnd relies on a StepStart before it. TutorialStepBatch overrides both and calls these.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class TutorialStep : MonoBehaviour {
  [Serializable]
  public class RendererOrderChange {
    public SortingGroup renderer;
    public string layer;
    public int order;

    /// <summary>
    /// Saved by StepStart as a layer ID, while the step's own layer is given by name.
    /// </summary>
    public int oldLayer {
      get;
      set;
    }
    public int oldOrder {
      get;
      set;
    }
  }

  public RendererOrderChange[] rendererOrderChanges = new RendererOrderChange[0];
  public Behaviour[] disenableWhenStart = new Behaviour[0];
  public GameObject[] deactiveWhenStart = new GameObject[0];
  public Behaviour[] enableWhenStart = new Behaviour[0];
  public GameObject[] activeWhenStart = new GameObject[0];

  public virtual void StepStart() {
    Array.ForEach(disenableWhenStart, (e) => { e.enabled = false;});
    Array.ForEach(deactiveWhenStart, (e) => { e.SetActive(false);});
    Array.ForEach(enableWhenStart, (e) => { e.enabled = true;});
    Array.ForEach(activeWhenStart, (e) => { e.SetActive(true);});
    Array.ForEach(rendererOrderChanges, (e) => {
      e.oldOrder = e.renderer.sortingOrder;
      e.renderer.sortingOrder = e.order;
      e.oldLayer = e.renderer.sortingLayerID;
      e.renderer.sortingLayerName = e.layer;
    });
  }
  public virtual void StepEnd() {
    // StepEnd sets fixed opposite states, not the states from before StepStart: an object in
    // deactiveWhenStart ends active even if it started inactive.
    Array.ForEach(disenableWhenStart, (e) => { e.enabled = true;});
    Array.ForEach(deactiveWhenStart, (e) => { e.SetActive(true);});
    Array.ForEach(enableWhenStart, (e) => { e.enabled = false;});
    Array.ForEach(activeWhenStart, (e) => { e.SetActive(false);});
    Array.ForEach(rendererOrderChanges, (e) => {
      // Restores the order and layer saved by the most recent StepStart.
      e.renderer.sortingOrder = e.oldOrder;
      e.renderer.sortingLayerID = e.oldLayer;
    });
  }
}
