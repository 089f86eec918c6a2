/*
 * Pauses play by setting the global time scale to zero.
 */
using UnityEngine;

public class PauseResume : MonoBehaviour
{
	public void pauseGame()
	{
		Time.timeScale = 0f;
	}
}
