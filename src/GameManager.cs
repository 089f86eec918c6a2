using UnityEngine;

public class GameManager : SingeltonBase<GameManager> {
	public enum GameState { MAINMENU, GAMEPLAY, LOADING, PAUSEMENU, LEVELCOMPLETE, LEVELFAIL, LOCKEDLEVELUNLOCK, OUTOFCOINS, VEHICLESELECTIONMENU }
	public enum SoundState { NONE, BUTTONCLICKSOUND, GAMEPLAYSOUND, JUMPSPLASHSOUND, PLAYERATTACKSOUND, PREYATTACKSOUND, MUTESOUND, UNMUTESOUND, MUTEMUSIC, UNMUTEMUSIC }

	GameState currentGameState = GameState.GAMEPLAY;
	GameState previousGameState = GameState.GAMEPLAY;

	public void ChangeState(SoundState soundState) {
		SoundManager.Instance.setGameLevelSounds(soundState);
	}

	public void ChangeState(SoundState soundState, GameState gameState) {
		ChangeState(soundState);
		bool entering = gameState != currentGameState;
		if (entering)
			previousGameState = currentGameState;
		currentGameState = gameState;
		// A panel opens when its state is entered; coming back to the state (e.g. from the rate
		// prompt to LEVELCOMPLETE) keeps the panel already open.
		string panel = null;
		switch (gameState) {
			case GameState.LEVELCOMPLETE: panel = "LevelComplete"; break;
			case GameState.LEVELFAIL: panel = "LevelFail"; break;
			case GameState.PAUSEMENU: panel = "LevelExit"; break;
			case GameState.LOCKEDLEVELUNLOCK: panel = "LockedLevelUnlock"; break;
			case GameState.OUTOFCOINS: panel = "OutOfCoins"; break;
		}
		// The panels belong to the gameplay scene.
		if (entering && panel != null && Application.loadedLevelName == "Killer_Whale_Sim2")
			Instantiate(Resources.Load("uGUIMenus/" + panel));
	}

	public GameState GetPreviousGameState() {
		return previousGameState;
	}

	public GameState GetCurrentGameState() {
		return currentGameState;
	}
}
