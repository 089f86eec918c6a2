/*
 * Steers the player every frame and runs timed attacks. An attack starts only when none is in
 * progress and the player is alive. EndAttack runs attackDuration seconds later and clears the
 * flag and both attack animator bools, so a held button attacks again.
 */
using UnityEngine;

public class PlayerController : Player
{
	public float swimSpeed = 3f;
	public float turnSpeed = 3f;
	public float attackDuration = 1f;
	public Transform playerMouth;

	void Start()
	{
		InitializeComponents();
		IntializeParamters(swimSpeed, turnSpeed);
		InitializeJoystick();
	}

	void Update()
	{
		NavigatePlayer();
	}

	// The HUD calls these every frame while the attack button is held: one attack per attackDuration.
	public void GrabAttack()
	{
		if (!isAttack && !Variables.isDead)
		{
			Grab(playerMouth);
			Invoke("EndAttack", attackDuration);
		}
	}

	public void BiteAttack()
	{
		if (!isAttack && !Variables.isDead)
		{
			Bite();
			Invoke("EndAttack", attackDuration);
		}
	}

	public void JumpAttack()
	{
		playerAnimation.JumpAnimation();
	}

	void EndAttack()
	{
		isAttack = false;
		Animator animator = GetComponent<Animator>();
		animator.SetBool("IsBiteAttack", false);
		animator.SetBool("IsGrabAttack", false);
	}
}
