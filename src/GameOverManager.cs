using UnityEngine;

public class GameOverManager : MonoBehaviour
{
	// StopFading sets Variables.isLevelComplete, which the HUD clears at the start of each level, so
	// kills landing together complete the level once.
	public void LevelComplete()
	{
		if (Variables.isLevelComplete)
			return;
		GameObject.FindWithTag("Hud").GetComponent<EventHandler>().StopFading();
		GameManager.Instance.ChangeState(GameManager.SoundState.NONE, GameManager.GameState.LEVELCOMPLETE);
	}
}
