using UnityEngine;

/// <summary>
/// The low-health overlay: blinks while startFade is set, hidden otherwise.
/// </summary>
public class FeedPlayerController : MonoBehaviour
{
	public bool startFade;
	public float blinkSpeed = 2f;
	CanvasGroup canvasGroup;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
	}

	void Update()
	{
		if (startFade)
			canvasGroup.alpha = Mathf.PingPong(Time.time * blinkSpeed, 1f);
		else
			canvasGroup.alpha = 0f;
	}
}
