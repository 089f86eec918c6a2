/*
 * Turns on the inactive loading-screen object it was given.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
	public GameObject loadingScreen;

	public void showLoadingScreen()
	{
		loadingScreen.SetActive(true);
	}
}
