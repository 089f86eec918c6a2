using System.Collections;
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
	public float shakeDuration = 0.5f;
	public float shakeAmount = 0.2f;

	public void shakeObject()
	{
		StartCoroutine(Shake());
	}

	// Each frame the last offset is taken back and a new one added, so the object keeps any move
	// made meanwhile and ends where it would have been.
	IEnumerator Shake()
	{
		Vector3 offset = Vector3.zero;
		float endTime = Time.time + shakeDuration;
		while (Time.time < endTime)
		{
			transform.position -= offset;
			offset = new Vector3(Random.Range(-shakeAmount, shakeAmount), 0f, Random.Range(-shakeAmount, shakeAmount));
			transform.position += offset;
			yield return null;
		}
		transform.position -= offset;
	}
}
