/*
 * Drives the player's Animator through bool parameters named by strings. Each movement or attack
 * method sets its own flag true and clears the others, so only one of them stays set after a call.
 * The CurrentAnimation checks read those parameters back, which means they report the last request
 * rather than the state the Animator is actually playing. AnimationHashes groups integer slots
 * named after the same parameters.
 */
using UnityEngine;

public class AnimationHashes
{
	public int isIdle;
	public int isLocomotion;
	public int isSurfaceLocomotion;
	public int isBiteAttack;
	public int isGrabAttack;
	public int isDeath;
	public int speed;
}

public class PlayerAnimation 
{
	private Animator playerAnim;
	public AnimationHashes animHashes;

	public PlayerAnimation(Animator animator)
    {
        playerAnim = animator;
    }

		/// <summary>
		/// This returns the parameter value, so it is true right after the matching setter is
		/// called, even while the transition into that state is still running.
		/// </summary>
		public bool CurrentAnimationEquals(string animationState)
		{
			return	playerAnim.GetBool(animationState);
		}

		/// <summary>
		/// Reads a float parameter, for example Speed, which SetLocomotionSpeed writes.
		/// </summary>
		public float CurrentAnimationBlendEquals(string animationState)
		{
			return playerAnim.GetFloat(animationState);
		}

		public void IdleAnimation()
		{

			playerAnim.SetBool("IsIdle", true);
			playerAnim.SetBool("IsLocomotion", false);
			playerAnim.SetBool("IsSurfaceLocomotion", false);
			playerAnim.SetBool("IsBiteAttack", false);
			playerAnim.SetBool("IsGrabAttack", false);
			playerAnim.SetBool("IsJump", false);
		}

		public void LocomotionAnimation()
		{

			playerAnim.SetBool("IsIdle", false);
			playerAnim.SetBool("IsLocomotion", true);
			playerAnim.SetBool("IsSurfaceLocomotion", false);
			playerAnim.SetBool("IsBiteAttack", false);
			playerAnim.SetBool("IsGrabAttack", false);
			playerAnim.SetBool("IsJump", false);
		}

		public void SurfaceLocomotionAnimation()
		{

			playerAnim.SetBool("IsIdle", false);
			playerAnim.SetBool("IsLocomotion", false);
			playerAnim.SetBool("IsSurfaceLocomotion", true);
			playerAnim.SetBool("IsBiteAttack", false);
			playerAnim.SetBool("IsGrabAttack", false);
			playerAnim.SetBool("IsJump", false);
		}

		/// <summary>
		/// Player passes a value computed from stick y through UtilityFunctions.scale; forward and
		/// backward use different input and output bounds.
		/// </summary>
		public void SetLocomotionSpeed(float speed)
		{
			playerAnim.SetFloat("Speed", speed);
		}

		public void BiteAttackAnimation()
		{

			playerAnim.SetBool("IsIdle", false);
			playerAnim.SetBool("IsLocomotion", false);
			playerAnim.SetBool("IsSurfaceLocomotion", false);
			playerAnim.SetBool("IsBiteAttack", true);
			playerAnim.SetBool("IsGrabAttack", false);
			playerAnim.SetBool("IsJump", false);
		}

		public void GrabAttackAnimation()
		{
            
			playerAnim.SetBool("IsIdle", false);
			playerAnim.SetBool("IsLocomotion", false);
			playerAnim.SetBool("IsSurfaceLocomotion", false);
			playerAnim.SetBool("IsBiteAttack", false);
			playerAnim.SetBool("IsGrabAttack", true);
			playerAnim.SetBool("IsJump", false);
		}

        /// <summary>
        /// This is the only method besides JumpAnimation that touches IsDeath. Idle, locomotion and
        /// attack calls leave it set once death has played.
        /// </summary>
        public void DeathAnimation()
        {
            
            playerAnim.SetBool("IsIdle", false);
            playerAnim.SetBool("IsLocomotion", false);
            playerAnim.SetBool("IsSurfaceLocomotion", false);
            playerAnim.SetBool("IsBiteAttack", false);
            playerAnim.SetBool("IsGrabAttack", false);
            playerAnim.SetBool("IsDeath", true);
            playerAnim.SetBool("IsJump", false);
        }

		/// <summary>
		/// Jump clears IsDeath, unlike every other state method here.
		/// </summary>
		public void JumpAnimation()
		{
			playerAnim.SetBool("IsJump", true);
            playerAnim.SetBool("IsIdle", false);
            playerAnim.SetBool("IsLocomotion", false);
            playerAnim.SetBool("IsSurfaceLocomotion", false);
            playerAnim.SetBool("IsBiteAttack", false);
            playerAnim.SetBool("IsGrabAttack", false);
            playerAnim.SetBool("IsDeath", false);
        }
}
