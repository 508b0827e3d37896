/*
 * Tracks the level goal: a queue of target characters in targetChars, a few visible slots
 * (targetAvailableChars with matching labels), and a remaining count. init fills the slots from
 * the queue and wires each label's callback to refill its slot. checkTarget matches a finished
 * word against the slots, empties the matching slot and decrements the count. updateTarget, driven
 * by the caller's frame time, refreshes the counter after a delay and raises onLevelCompleted when
 * the count is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameTarget : MonoBehaviour
{
    public int targetCount = 1;
    public int lastTargetCount = 1;
    public string targetChars = "";
    public int targetIndex;
    /// <summary>
    /// Entry i belongs to targetAvailableCharLabels[i]. Null means the slot is waiting for a
    /// refill.
    /// </summary>
    public List<string> targetAvailableChars = new List<string>();
    public List<TargetText> targetAvailableCharLabels = new List<TargetText>();
    /// <summary>
    /// Seconds until updateTarget refreshes the count; zero or below means nothing is pending.
    /// </summary>
    public float waitTime;
    public float needWaitTime = 1.3f;
    public TextMesh targetCountLabel;
    public TextMesh lastTargetCountLabel;
    public Animator UpdateRemainCountAnimator;

    public Action onLevelCompleted = () => { };
    
    string getNextTarget()
    {
        if (targetIndex < targetChars.Length)
        {
            // The post-increment consumes one queued character per call; the method returns null
            // once the queue is used up.
            return targetChars[targetIndex++] + "";
        }
        else {
            return null;
        }
    }

    void updateCountLabel()
    {
        targetCountLabel.text = "" + targetCount;
    }

    public void init(string words, int targetCount, int candidateCount)
    {
        this.targetCount = targetCount;
        this.lastTargetCount = targetCount;
        targetChars = words;
        // The slot count is the smallest of candidateCount, words.Length and the number of labels.
        // Example: candidate 3, "abcde" and 2 labels give 2 slots. init appends without clearing,
        // whereas ResetTarget clears the list first.
        for (int i = 0; i < candidateCount && i < words.Length && i < targetAvailableCharLabels.Count; i++)
        {
            var t = getNextTarget();
            targetAvailableChars.Add(t);
            targetAvailableCharLabels[i].textFlyTime = needWaitTime;
            targetAvailableCharLabels[i].playShow(t);
            // Copying i gives each closure its own slot index instead of the shared loop variable.
            var index = i;
            targetAvailableCharLabels[i].getNextTarget = () =>
            {
                UpdateTargetAt(index);
            };
        }
        updateCountLabel();
    }



    /// <summary>
    /// Label callbacks here re-show the slot's current character, or refill it once it is emptied.
    /// waitTime 1 makes updateTarget refresh the count a second later.
    /// </summary>
    public void ResetTarget(string words, int targetCount, int candidateCount)
    {
        targetAvailableChars.Clear();
        targetIndex = 0;
        this.targetCount = targetCount;
        this.lastTargetCount = targetCount;
        targetChars = words;
        waitTime = 1f;
        for (int i = 0; i < candidateCount && i < words.Length && i < targetAvailableCharLabels.Count; i++)
        {
            var t = getNextTarget();
            var label = targetAvailableCharLabels[i];
            targetAvailableChars.Add(t);
            targetAvailableCharLabels[i].textAnimation.Play("FitWordTarget", 0, 0f);
            int index = i;
            targetAvailableCharLabels[i].getNextTarget = () =>
            {
                if (targetAvailableChars[index] == null)
                {
                    UpdateTargetAt(index);
                }
                else
                {
                    label.playShow(targetAvailableChars[index]);
                }
            };
        }
    }


    void fitTarget(WordObject word, int targetIndex)
    {
        print("fitTarget " + targetIndex + " " + word.word);
        targetAvailableCharLabels[targetIndex].playFit(word);
        // The slot stays null until the label's getNextTarget callback refills it.
        targetAvailableChars[targetIndex] = null;
        // This restarts the countdown with the same time given to the labels as textFlyTime in
        // init.
        waitTime = needWaitTime;
        this.targetCount--;
        // The count never goes below zero, even if more words fit than the target required.
        if (this.targetCount < 0)
        {
            this.targetCount = 0;
        }
    }

    public bool checkTarget(WordObject word)
    {
        // Only the first matching slot is filled, so two slots holding the same character need two
        // words.
        for (int i = 0; i < targetAvailableChars.Count; i++)
        {
            if (targetAvailableChars[i] == word.word)
            {
                fitTarget(word, i);
                return true;
            }
        }
        return false;
    }

    public bool include(string _char)
    {
        return targetAvailableChars.IndexOf(_char) >= 0;
    }

    /// <summary>
    /// Returns true only on the frame the countdown crosses zero. Example: 1.3 seconds at dt 0.02
    /// takes about 65 frames.
    /// </summary>
    public bool updateTarget(float dt)
    {
        if (waitTime > 0)
        {
            waitTime -= dt;
            if (waitTime <= 0)
            {
                updateCountLabel();
                if (targetCount == 0)
                {
                    onLevelCompleted();
                }
                else
                {
                    // The label shows the previous count while the animation plays, then
                    // lastTargetCount catches up to the current one.
                    lastTargetCountLabel.text = "" + lastTargetCount;
                    lastTargetCount = targetCount;
                    UpdateRemainCountAnimator.Play("UpdateRemainCount", 0, 0f);
                }
                return true;
            }
        }
        return false;
    }
    void UpdateTargetAt(int i)
    {
        if (targetAvailableChars[i] == null)
        {
            string t = getNextTarget();
            // An empty queue leaves the slot null.
            if (t == null)
            {
                targetAvailableCharLabels[i].playShow("");
            }
            targetAvailableChars[i] = t;
            targetAvailableCharLabels[i].playShow(t);
        }
        else
        {
            // A slot that still holds a character is logged and left unchanged.
            Debug.LogError("Error UpdateTargetAt " + i);
        }
    }
}
