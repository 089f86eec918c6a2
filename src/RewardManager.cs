/// <summary>
/// Starts free mode: it sets the mission count to zero, asks the game manager for the gameplay
/// state with a click sound, and runs the menu manager's scene-loading coroutine with no delay.
/// </summary>
public class RewardManager : SingletonForScripts<RewardManager> {
	public void unlockFreeMode() {
		Variables.currentMissionCount = 0;
		GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		StartCoroutine(MenuManager.Instance.LoadScene(0f));
	}
}
