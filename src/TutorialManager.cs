/*
 * Runs tutorial steps in sequence. TutorialStart applies this object's own step settings and
 * starts step 0. After that, each mouse-button release, Space or Escape ends the current step and
 * starts the next. After the last step, TutorialEnd restores its own settings, disables the
 * manager and raises onTutorialFinish.
 */
using System;
using UnityEngine;

public class TutorialManager : TutorialStep {
  public TutorialStep[] tutorialSteps;
  public int stepIndex;
  public Action onTutorialFinish;

  // Update is called once per frame
  void Update() {
    if (Input.GetMouseButtonUp(0) ||
      Input.GetKeyDown(KeyCode.Space) ||
      Input.GetKeyDown(KeyCode.Escape)
    ) {
      NextStep();
    }
  }
  void NextStep() {
    if(stepIndex >= 0) {
      tutorialSteps[stepIndex].StepEnd();
    }
    
    if(stepIndex >= tutorialSteps.Length - 1) {
      TutorialEnd();
    } else {
      stepIndex ++;
      tutorialSteps[stepIndex].StepStart();
    }
  }
  public void TutorialStart() {
    enabled = true;
    StepStart();
    // -1 means no step is running, so NextStep skips StepEnd and starts index 0; an empty array
    // ends at once, since -1 >= -1.
    stepIndex = -1;
    NextStep();
  }
  void TutorialEnd() {
    enabled = false;
    StepEnd();
    if(onTutorialFinish != null) {
      onTutorialFinish();
    }
  }
}
