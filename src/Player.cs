/*
 * Base player behaviour that turns joystick input into swimming movement, animator flags, water
 * particle effects and run sound, and resolves bite and grab attacks with a sphere overlap in
 * front of the player. Callers must run InitializeJoystick, InitializeComponents and
 * IntializeParamters before NavigatePlayer, because navigation dereferences the joystick,
 * controller, animation wrapper and effects those methods set. An attack sets isAttack, points the
 * main camera's SmoothFollow at the victim, and schedules setCameraTarget to hand the camera back.
 * Damage goes through the HUD's EventHandler, whose dead check decides PlayerHealth's death flag
 * and, on death, a delayed level-fail popup.
 */
using UnityEngine;

public class Player : MonoBehaviour
{

	//attributes
	protected EasyMobileJoystick joystick;
	protected EventHandler eventHandler;
	protected RotatePlayerUpDown rotatePlayer;
	protected CharacterController controller;
	protected GameObject playerObject;
	protected Transform playerTransform;
	protected Rigidbody playerRigidbody;
	protected PlayerAnimation playerAnimation;
	protected PlayerHealth playerHealth;

	private float swimSpeed;
	private float turnSpeed;
	private Vector3 moveDirection;
	private Vector3 restrictedRotationY;
	private Vector3 eulerAngles;
	private bool isVerticalSwim;

	/// <summary>
	/// Selects surface or underwater animation and the surface splash effect; within this class it
	/// is only reset to false in IntializeParamters.
	/// </summary>
	public bool isOnSurface;
	protected bool isAttack;
	/// <summary>
	/// Time the idle animation was entered; the glide after releasing the stick lasts until this
	/// plus inertiaTimeDuration.
	/// </summary>
	private float stopTimeStamp;
	private float inertiaTimeDuration;
	/// <summary>
	/// Set when forward input starts locomotion; cleared by backward input, by either attack, or
	/// once the glide window has passed.
	/// </summary>
	private bool isMoving;

	protected ParticleSystem surfaceWaterEffect;
	protected ParticleSystem underSurfaceWaterEffect;

	private AttackingPositionController attacking_position_controller;

	public void InitializeJoystick()
	{
		// Requires an object tagged Joystick that carries an EasyMobileJoystick; NavigatePlayer
		// reads its position on every call.
		joystick = GameObject.FindWithTag("Joystick").GetComponent<EasyMobileJoystick>();
	}

	public void InitializeComponents()
    {
		playerObject = gameObject;
		playerTransform = transform;
		playerRigidbody = GetComponent<Rigidbody>();
		playerAnimation = new PlayerAnimation(GetComponent<Animator>());
		// Starts at 100 of 100. GetHit takes the death decision from the HUD's health via
		// isPlayerDead, not from these points.
		playerHealth = new PlayerHealth(100);
		rotatePlayer = GetComponent<RotatePlayerUpDown>();
		controller = GetComponent<CharacterController>();

		attacking_position_controller = GetComponent<AttackingPositionController>();

        
		surfaceWaterEffect = playerTransform.FindChild("SurfaceWaterEffect").GetComponent<ParticleSystem>();
		underSurfaceWaterEffect = playerTransform.FindChild("UnderSurfaceWaterEffect").GetComponent<ParticleSystem>();
        eventHandler = GameObject.FindWithTag("Hud").GetComponent<EventHandler>();
        // Clears the shared dead flag so a death from an earlier run does not block navigation and
        // hits in this one.
        Variables.isDead = false;

    }

	public void IntializeParamters(float speed, float turnSpeed)
    {
		swimSpeed = speed;
		this.turnSpeed = turnSpeed;
		isOnSurface = false;
		// With a duration of 4, the player keeps gliding for four seconds after the idle animation
		// starts.
		inertiaTimeDuration = 4f;
    }

	public void NavigatePlayer()
	{
        // Both the local death flag and the shared one stop all input handling.
        if (playerHealth.getDeathStatus() || Variables.isDead== true)
        {
            return;
        }
		// Dead zone: the stick counts as released only when both axes lie strictly within ±0.1.
		// Between 0.1 and 0.15 on y, none of the vertical branches fires, so y=0.12 with x=0
		// produces no movement at all.
		if ((joystick.position.y > -0.1f && joystick.position.y < 0.1f) && (joystick.position.x > -0.1f && joystick.position.x < 0.1f))
		{

            SoundManager.Instance.stopRunSound();
			// In vertical navigation mode a released stick keeps the locomotion animation;
			// otherwise it drops to idle.
			if (Variables.isVerticalNavigation)
			{
				if (rotatePlayer.Jump)
				{
					playerAnimation.JumpAnimation();
				}
				else
				{
					if (!playerAnimation.CurrentAnimationEquals("IsLocomotion") && !isAttack)
					{
						playerAnimation.LocomotionAnimation();
					}
				}
			}
			else
			{
				if (rotatePlayer.Jump)
				{
					playerAnimation.JumpAnimation();
				}
				else
				{
					if (!playerAnimation.CurrentAnimationEquals("IsIdle") && !isAttack)
					{
						playerAnimation.IdleAnimation();
						// This is stamped only on the frame idle is entered, so the glide window
						// counts from the first idle frame, not from every frame the stick stays
						// released.
						stopTimeStamp = Time.time;
						moveDirection = new Vector3(0f, 0f, 5f);
					}
				}
				
			}
			if (isMoving)
            {
                // On the frame the window expires the flag clears, but the glide below still moves
                // the player one last time.
                if(Time.time > stopTimeStamp + inertiaTimeDuration)
                {
                    isMoving = false;
                }
                // The height clamp to [-2, 240] runs before the Move, so it bounds the position
                // the previous frame left.
                playerTransform.position = new Vector3(playerTransform.position.x, Mathf.Clamp(playerTransform.position.y, -2f, 240f), playerTransform.position.z);
				underSurfaceWaterEffect.Stop();

				// Glide speed uses a base of 1.5, against 5 when pushing forward, and is not
				// scaled by the stick.
				moveDirection = new Vector3(0f, 0f, 1.5f);
				// TransformDirection turns local forward into world space so the player swims the
				// way it faces.
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= swimSpeed;
				controller.Move(moveDirection * Time.deltaTime);

            }
            
        }
		else if (joystick.position.y > 0.15f)
		{
            // The forward branch starts when y exceeds 0.15.
            SoundManager.Instance.playRunSound();
			if (!playerAnimation.CurrentAnimationEquals("IsLocomotion") && !isAttack)
			{
				if (!isOnSurface)
				{
					// Clearing the flag lets AttackingPositionController ease the camera body back
					// to its original spot.
					attacking_position_controller.ChangeEmptyBody = false;
					playerAnimation.LocomotionAnimation();
					isMoving = true;
					underSurfaceWaterEffect.Play();
				}
				else
				{
					attacking_position_controller.ChangeEmptyBody = false;
					playerAnimation.SurfaceLocomotionAnimation();
					isMoving = true;
				}
			}
			if (isOnSurface)
			{
				if (!surfaceWaterEffect.isPlaying)
				{
					if (!rotatePlayer.Jump)
						surfaceWaterEffect.Play();
				}
				// Emission follows the stick. For example, y=0.37 gives ceil(3.7)=4, so 16
				// particles per second; full forward gives 40.
				surfaceWaterEffect.emissionRate = 4*Mathf.Ceil(joystick.position.y*10);
			}
			else
			{
				surfaceWaterEffect.Stop();
			}
			playerAnimation.SetLocomotionSpeed(UtilityFunctions.scale(0.1f, 1f, 0.6f, 1f, joystick.position.y));
			// This is re-applied every frame the stick is held, unless an up/down button or an
			// attack is active, so a change of isOnSurface swaps between underwater and surface
			// locomotion without releasing the stick.
			if (!rotatePlayer.IsUpBtn && !rotatePlayer.IsDownBtn && !isAttack)
			{
				if (!isOnSurface)
				{
					playerAnimation.LocomotionAnimation();
				}
				else
				{
					playerAnimation.SurfaceLocomotionAnimation();
				}
			}
			
            playerTransform.position = new Vector3(playerTransform.position.x, Mathf.Clamp(playerTransform.position.y, -2f, 240f), playerTransform.position.z);

			moveDirection = new Vector3(0f, 0f, 5f);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= swimSpeed;
			// Displacement scales with the stick. For example, y=0.5 gives half of 5*swimSpeed
			// units per second.
			controller.Move(moveDirection * Time.deltaTime * Mathf.Abs(joystick.position.y));

		}
		else if (joystick.position.y < -0.15f)
		{

            
			// Reversing also leaves a bite or grab animation running, and it cancels any glide.
			if (!playerAnimation.CurrentAnimationEquals("IsLocomotion") && !playerAnimation.CurrentAnimationEquals("IsBiteAttack") && !playerAnimation.CurrentAnimationEquals("IsGrabAttack") && !isAttack)
			{
				if (!isOnSurface)
				{
					playerAnimation.LocomotionAnimation();
					isMoving = false;
				}
				else
				{
					playerAnimation.SurfaceLocomotionAnimation();
					isMoving = false;
				}
			}

			if (isOnSurface)
			{
				if (!surfaceWaterEffect.isPlaying)
					surfaceWaterEffect.Play();
				// Uses the same emission rule as forward, applied to the absolute stick value.
				surfaceWaterEffect.emissionRate = 4*Mathf.Ceil(Mathf.Abs(joystick.position.y)*10);
			}
			else
			{
				surfaceWaterEffect.Stop();
			}
			playerAnimation.SetLocomotionSpeed(UtilityFunctions.scale(-1f, -0.1f, 0f, 0.4f, joystick.position.y));
			
			playerTransform.position = new Vector3(playerTransform.position.x, Mathf.Clamp(playerTransform.position.y, -2f, 240f), playerTransform.position.z);

			moveDirection = new Vector3(0f, 0f, 2.5f);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= swimSpeed;
			// The negated vector backs the player up at half the forward base speed without
			// turning it.
			controller.Move((-moveDirection) * Time.deltaTime * Mathf.Abs(joystick.position.y));


		}

		// A purely forward push, with x inside the dead zone, ends here and skips rotation.
		if ((joystick.position.x > -0.1f && joystick.position.x < 0.1f) && (joystick.position.y > 0.15f))
		{
			return;
		}
		else if (joystick.position.x > 0.1f || joystick.position.x < -0.1f)
		{
            if (!playerAnimation.CurrentAnimationEquals("IsLocomotion") && !playerAnimation.CurrentAnimationEquals("IsBiteAttack") && !playerAnimation.CurrentAnimationEquals("IsGrabAttack"))
			{
				if (!isOnSurface)
				{
					playerAnimation.LocomotionAnimation();
				}
				else
				{
					playerAnimation.SurfaceLocomotionAnimation();
				}
			}
			if (!isVerticalSwim)
			{
				// Only yaw is built, from stick x, so input never pitches the player.
				restrictedRotationY.Set(0f, joystick.position.x, 0f);
			}
			// Transform.Rotate uses degrees, so the turn rate is 30*turnSpeed*x degrees per
			// second. For example, turnSpeed 5 at full deflection gives 150 degrees per second.
			playerTransform.Rotate(restrictedRotationY * Time.deltaTime * 30f * turnSpeed);
			eulerAngles = playerTransform.eulerAngles;
			// Zeroing the z angle after each rotation keeps any roll from building up.
			eulerAngles.Set(eulerAngles.x, eulerAngles.y, 0f);
			playerTransform.rotation = Quaternion.Euler(eulerAngles);
		}

	}

	protected void Bite()
	{
		// The guard ignores repeat presses while an attack flag or the bite parameter is set.
		if (!isAttack && !playerAnimation.CurrentAnimationEquals("IsBiteAttack"))
		{
			// On the first bite, the tutorial step is logged and the preference is saved, once.
			if (UserPrefs.isFirstTimeBiteMove)
			{
				UserPrefs.isFirstTimeBiteMove = false;
				GAManager.Instance.LogDesignEvent("GamePlay:TutorialStep2");
				UserPrefs.Save();
			}
			isAttack = true;
			isMoving = false;
			playerAnimation.BiteAttackAnimation();
			GameManager.Instance.ChangeState(GameManager.SoundState.PLAYERATTACKSOUND);

			float contactDistance = 4.5f;
			// Hits land in a sphere of radius 4.5 centred three units ahead, so reach extends to
			// 7.5 units in front.
			Collider[] crashes = Physics.OverlapSphere(playerTransform.position + playerTransform.forward * 3f, contactDistance);
			for (int i = 0; i < crashes.Length; i++)
			{
				if (crashes[i].CompareTag("Enemy"))
				{
                    crashes[i].GetComponent<NPCEnemy>().getHit(5);
                    // The integer overload of Random.Range excludes its upper bound, so the camera
                    // helper sits -1, 0 or 1 unit sideways from the enemy.
                    Vector3 attackPos = new Vector3(crashes[i].transform.position.x + Random.Range(-1, 2), crashes[i].transform.position.y, crashes[i].transform.position.z);
                    Quaternion dir = transform.rotation;
                    GameObject cameraHelper = new GameObject();
                    cameraHelper.transform.position = attackPos;
                    cameraHelper.transform.rotation = dir;
                    cameraHelper.transform.LookAt(crashes[i].transform);
                    Camera.main.GetComponent<SmoothFollow>().target = cameraHelper.transform;
                    // Each enemy hit creates its own helper and its own delayed handback; with
                    // several enemies in range, the camera ends on the last one.
                    Invoke("setCameraTarget", 3f);
				}
                if (crashes[i].CompareTag("boat"))
                {
                    crashes[i].GetComponent<BoatsController>().GetHit();
                }
			}
		}
	}

	protected void Grab(Transform playerMouth)
	{
		if (!isAttack && !playerAnimation.CurrentAnimationEquals("IsGrabAttack"))
		{
			if (UserPrefs.isFirstTimeGrabMove)
			{
				UserPrefs.isFirstTimeGrabMove = false;
				GAManager.Instance.LogDesignEvent("GamePlay:TutorialStep3");
				UserPrefs.Save();
			}
			isAttack = true;
			isMoving = false;

			// With more than one kill counted, the animation is always bite; otherwise grab plays
			// only in KILLING levels.
			if (Variables.killCount > 1)
			{
				playerAnimation.BiteAttackAnimation();
			}
			else
			{

				if (Constants.currentLevelType.Equals(Constants.LevelType.KILLING))
					playerAnimation.GrabAttackAnimation();
				else
					playerAnimation.BiteAttackAnimation();
			}

			GameManager.Instance.ChangeState(GameManager.SoundState.PREYATTACKSOUND);

			float contactDistance = 4.5f;
			Collider[] crashes = Physics.OverlapSphere(playerTransform.position + playerTransform.forward * 3f, contactDistance);
			for (int i = 0; i < crashes.Length; i++)
			{
				if (crashes[i].CompareTag("Human"))
				{
					if (crashes[i].gameObject.GetComponent<HumanController>())
					{
						crashes[i].gameObject.GetComponent<HumanController>().GetEaten(playerMouth);
						Camera.main.GetComponent<SmoothFollow>().target = crashes[i].transform;
						Invoke("setCameraTarget", 2f);
					}
					// A Human ends the search after the first match, whether or not it had a
					// HumanController.
					break;
				}
				else if(crashes[i].CompareTag("ArmyMan"))
				{
					// ArmyMan has no break, so every soldier inside the sphere is eaten by a
					// single grab.
					crashes[i].gameObject.GetComponent<ShooterController>().GetEaten(playerMouth);

				}
				else if (crashes[i].CompareTag("EatableAnimal"))
				{
					crashes[i].gameObject.GetComponent<TropicalController>().GetEaten(playerMouth);
					// Eating an animal or dolphin shows the health bar and pushes PlayerHealth's
					// current and total values to the HUD.
					eventHandler.showPlayerHealthBar();
					eventHandler.updateHealthBar();
					eventHandler.setPlayerHealth(playerHealth.getCurrentHealth(), playerHealth.getTotalHealth());
                    Camera.main.GetComponent<SmoothFollow>().target = crashes[i].transform;
                    Invoke("setCameraTarget", 1f);
					break;
				}
                else if (crashes[i].CompareTag("EatableDolphin"))
				{
					
					crashes[i].gameObject.GetComponent<DolphinController>().GetEaten(playerMouth);
					eventHandler.showPlayerHealthBar();
					eventHandler.updateHealthBar();
					eventHandler.setPlayerHealth(playerHealth.getCurrentHealth(), playerHealth.getTotalHealth());
                    Camera.main.GetComponent<SmoothFollow>().target = crashes[i].transform;
                    Invoke("setCameraTarget", 2f);
					break;
				}
				
			}
		}
	}

    /// <summary>
    /// Repeats the same sphere check as the attacks. While any collider tagged Enemy with Shark in
    /// its name is still inside, it retries every three seconds; once none is left, it returns the
    /// camera to the child EmptyBody2.
    /// </summary>
    void setCameraTarget()
    {
        bool isShark = false;
        float contactDistance = 4.5f;
        Vector3 attackPos = playerTransform.position + playerTransform.forward * 3f;
        Collider[] crashes = Physics.OverlapSphere(attackPos, contactDistance);
        for (int i = 0; i < crashes.Length; i++)
        {
            if (crashes[i].tag.Equals("Enemy") && crashes[i].name.Contains("Shark"))
            {
                isShark = true;
            }
        }

        if (!isShark)
            Camera.main.GetComponent<SmoothFollow>().target = transform.FindChild("EmptyBody2");
        else
            Invoke("setCameraTarget", 3f);
    }

	public void GetHit(int damage)
	{

        // Once either death flag is set, later hits are ignored.
        if (!playerHealth.getDeathStatus() && !Variables.isDead)
        {
            // The HUD's health drops by 0.07 per hit, and its own dead check then becomes the
            // death flag here.
            eventHandler.reduceHealth(0.07f);
            eventHandler.showPlayerHealthBar();
            eventHandler.setPlayerHitTimeStamp();
            playerHealth.setDeathStatus(eventHandler.isPlayerDead());


            if (playerHealth.getDeathStatus())
            {
                // Setting the shared flag freezes NavigatePlayer and further hits. The popup waits
                // two seconds so the death animation can play.
                Variables.isDead = true;
                float deathAnimationTime = 2f;
                playerAnimation.DeathAnimation();

                Invoke("LevelFailPopup", deathAnimationTime);
            }
        }
	}

	void LevelFailPopup()
    {
		Variables.levelFail = true;
		// The radar is searched for first because FindWithTag returns null when no active object
		// carries the tag.
		if (GameObject.FindWithTag("Radar"))
			GameObject.FindWithTag("Radar").SetActive(false);
		// The HUD is hidden by zero alpha rather than deactivated, and the game is paused through
		// the Manager's PauseResume before the level-fail state is set.
		GameObject.FindWithTag("Hud").GetComponent<CanvasGroup>().alpha = 0;
		GameObject.FindGameObjectWithTag("Manager").GetComponent<PauseResume>().pauseGame();
		GameManager.Instance.ChangeState(GameManager.SoundState.NONE, GameManager.GameState.LEVELFAIL);
    }

    void restartGamePlay()
    {
        Application.LoadLevel("Killer_Whale_Sim2");
    }

    public void playAttackSound()
    {
        GameManager.Instance.ChangeState(GameManager.SoundState.PLAYERATTACKSOUND);
    }
}
