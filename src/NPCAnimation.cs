using UnityEngine;

/// <summary>
/// Wraps an NPC's Animator bool parameters. Each state setter clears the others, so only one of
/// Idle, Locomotion and Attack is true at a time.
/// </summary>
public class NPCAnimation
{
    private Animator npcAnim;

    public NPCAnimation(Animator animator)
    {
        npcAnim = animator;
    }

    public void turnOnAnimator()
    {
        npcAnim.enabled = true;
    }

    public void turnOffAnimator()
    {
        npcAnim.enabled = false;
    }

    public bool currentAnimationEquals(string animationState)
    {
        return npcAnim.GetBool(animationState);
    }

    public void setLocomotionSpeed(float speed)
    {
        npcAnim.SetFloat("Speed", speed);
    }

    public void idleAnimation()
    {
        setState("IsIdle");
    }

    public void locomotionAnimation()
    {
        setState("IsLocomotion");
    }

    public void attackAnimation()
    {
        setState("IsAttack");
    }

    /// <summary>
    /// IsDeath is never cleared, so a later idle (a shark's pending ResetAttack) leaves the body dead.
    /// </summary>
    public void deathAnimation()
    {
        setState("IsDeath");
        npcAnim.SetBool("IsDeath", true);
    }

    private void setState(string state)
    {
        npcAnim.SetBool("IsIdle", state == "IsIdle");
        npcAnim.SetBool("IsLocomotion", state == "IsLocomotion");
        npcAnim.SetBool("IsAttack", state == "IsAttack");
    }
}
