// Stands in for the on-screen joystick package's control: the host sets position as a thumb would.
using UnityEngine;

public class EasyMobileJoystick : MonoBehaviour
{
	// Each axis in -1..1.
	public Vector2 position;
}
