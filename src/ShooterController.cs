/*
 * When eaten, disables its collider, moves to the player's mouth and is destroyed two seconds
 * later.
 */
using UnityEngine;

public class ShooterController : MonoBehaviour
{
	public void GetEaten(Transform playerMouth)
	{
		GetComponent<Collider>().enabled = false;
		transform.parent = playerMouth;
		transform.localPosition = Vector3.zero;
		Destroy(gameObject, 2f);
	}
}
