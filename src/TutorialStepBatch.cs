/*
 * A step that cycles through child steps on a timer while it is active. StepStart applies the base
 * settings and resets the cycle. Update starts the next child once Time.time reaches nextStepTime,
 * wrapping to the first child after the last. StepEnd ends the running child before restoring the
 * base settings.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class TutorialStepBatch : TutorialStep {
  [Serializable]
  public class StepInfo {
    public TutorialStep step;
    public float time;
  }
  public StepInfo[] steps = new StepInfo[0];

  public int stepIndex;
  public float nextStepTime;

  void NextStep() {
    if(stepIndex >= 0) {
      steps[stepIndex].step.StepEnd();
    }
    stepIndex ++;
    if(stepIndex >= steps.Length) {
      stepIndex = 0;
    }
    steps[stepIndex].step.StepStart();
    // Adds to the schedule rather than to the current time; times 2 and 3 starting at 10 switch at
    // 10, 12, 15, 17 and so on.
    nextStepTime += steps[stepIndex].time;
  }

  private void Update() {
    if(Time.time >= nextStepTime) {
      NextStep();
    }
  }

  [ContextMenu("StepStart")]
  public override void StepStart() {
    print("TutorialStepBatch.StepStart");
    base.StepStart();
    enabled = true;
    // Makes the first child start on the next Update.
    nextStepTime = Time.time;
    stepIndex = -1;
  }
  public override void StepEnd() {
    print("TutorialStepBatch.StepEnd");
    // stepIndex is -1 until the first Update after StepStart has started a step.
    if(stepIndex >= 0) {
      steps[stepIndex].step.StepEnd();
    }
    enabled = false;
    base.StepEnd();
  }
}
