using UnityEngine;

/// <summary>
/// The HUD's up and down buttons swim the player up or down, never above the water surface, and the
/// HUD's jump lifts it out of the water while JumpUp is set.
/// </summary>
public class RotatePlayerUpDown : MonoBehaviour
{
	public bool Jump;
	public bool JumpUp;
	public bool isOnSurface;
	public bool IsUpBtn;
	public bool IsDownBtn;
	public float surfaceHeight = 114f;
	public float swimSpeed = 5f;
	public float jumpSpeed = 150f;

	CharacterController controller;
	Player player;

	void Start()
	{
		controller = GetComponent<CharacterController>();
		player = GetComponent<Player>();
		isOnSurface = IsAtSurface();
	}

	public void rotatePlayerUp()
	{
		IsUpBtn = true;
		Variables.isVerticalNavigation = true;
	}

	public void rotatePlayerDown()
	{
		IsDownBtn = true;
		Variables.isVerticalNavigation = true;
	}

	// 1: the up button was released, 0: the down button.
	public void idleAnim(int button)
	{
		if (button == 1)
			IsUpBtn = false;
		else
			IsDownBtn = false;
		Variables.isVerticalNavigation = false;
	}

	void Update()
	{
		float y = transform.position.y;
		float step = swimSpeed * Time.deltaTime;
		float dy = 0f;
		if (JumpUp)
			dy = jumpSpeed * Time.deltaTime;
		else if (y > surfaceHeight)
			dy = Mathf.Max(surfaceHeight - y, -step);
		else if (IsUpBtn)
			dy = Mathf.Min(surfaceHeight - y, step);
		else if (IsDownBtn)
			dy = -step;
		if (dy != 0f)
			controller.Move(new Vector3(0f, dy, 0f));

		bool surface = IsAtSurface();
		player.isOnSurface = surface;
		if (surface != isOnSurface)
		{
			isOnSurface = surface;
			GameObject.FindWithTag("Hud").GetComponent<EventHandler>().setJumpButtonStatus();
		}
	}

	bool IsAtSurface()
	{
		return transform.position.y > surfaceHeight - 0.1f;
	}
}
