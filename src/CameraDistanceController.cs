/*
 * Each call advances to the next of three follow distances and wraps around: 15, 6, then 10.
 */
using UnityEngine;

public class CameraDistanceController : MonoBehaviour
{
	public float[] distances = { 10f, 15f, 6f };
	int index;

	public void changeCamera()
	{
		index = (index + 1) % distances.Length;
		GetComponent<SmoothFollow>().distance = distances[index];
	}
}
