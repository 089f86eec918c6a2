using UnityEngine;

/// <summary>
/// Spins the marker around its vertical axis at 20 degrees per second, independent of frame rate.
/// </summary>
public class ExclamationMarkController : MonoBehaviour {

	Transform exclamationTransform;
	float rotateSpeed;

	// Use this for initialization
	void Awake () {
		exclamationTransform = transform;
		rotateSpeed = 20f;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		exclamationTransform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
	}
}
