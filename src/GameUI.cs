/*
 * Plays the animator state named by succeedAnimationName when GameLevel reports success.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    public string succeedAnimationName;
    public Animator animator;

    public void PlaySucceedAnimation()
    {
        animator.Play(succeedAnimationName);
    }
}
