/*
 * Plays a soldier's animation states on its Animator. The Animator is looked up on first use,
 * because Bot calls this from its own Awake.
 */
using UnityEngine;

public class Animation_Controller : MonoBehaviour
{
    public Animator animator;

    public string idleState = "Idle";
    public string runState = "Run";
    public string attackState = "Attack";
    public string deathState = "Death";

    public void SetIdleAnimation()
    {
        Play(idleState);
    }

    public void SetRunAnimation()
    {
        Play(runState);
    }

    public void SetAttackAnimation()
    {
        Play(attackState);
    }

    public void SetDeathAnimation()
    {
        Play(deathState);
    }

    private void Play(string state)
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        if (animator != null)
        {
            animator.Play(state);
        }
    }
}
