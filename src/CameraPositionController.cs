/*
 * Points the main camera's follow target back at the player's EmptyBody2 child.
 */
using UnityEngine;

public class CameraPositionController : SingletonForScripts<CameraPositionController>
{
	public GameObject joystickHide;

	public void ResetCamera()
	{
		Camera.main.GetComponent<SmoothFollow>().target = GameObject.FindWithTag("Player").transform.FindChild("EmptyBody2");
	}
}
