/*
 * Runs on each button of the level-exit pause popup and branches on its own GameObject name. Start
 * freezes play by setting isPaused, disabling the Radar component, setting Time.timeScale to 0 and
 * muting music, with extra setup for btn_Cancel and btn_Restart. BtnOnClick restores the time
 * scale and sound, then resumes, restarts the level or returns to the main menu, and each of these
 * three branches destroys the LevelExit-tagged popup.
 */
using UnityEngine;

public class LevelExitListener : MonoBehaviour
{
    private GameObject manager;

    void Start()
    {
        manager = GameObject.FindWithTag("Manager");
        if(gameObject.name.Equals("btn_Cancel"))
        {
            SingeltonBase<SubMenuManager>.Instance.EnableBackground();
        }

        if (name.Equals("btn_Restart")){
            SingeltonBase<SoundManager>.Instance.MuteMusic();
            GameObject.FindGameObjectWithTag("Manager").GetComponent<CameraPositionController>().joystickHide.SetActive(false);
        }
		// The pause below runs in every button's Start regardless of its name.
		Variables.isPaused = true;
		if (GameObject.FindGameObjectWithTag("Radar")) 
		{
			GameObject.FindGameObjectWithTag("Radar").GetComponent<Radar> ().enabled = false;
		}

		Time.timeScale = 0f;
        if (UserPrefs.isSound){
            SingeltonBase<SoundManager>.Instance.muteMusicExceptEffectSource();
        }
    }

    public void BtnOnClick()
    {
        Time.timeScale = 1f;
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }

        // Resume and Cancel undo what Start did: the radar and joystick come back, isPaused
        // clears, and GameManager returns to the state it held before this popup.
        if (name.Equals("btn_Resume") || name.Equals("btn_Cancel"))
        {
            if (GameObject.FindGameObjectWithTag("Radar"))
            {
                GameObject.FindGameObjectWithTag("Radar").GetComponent<Radar>().enabled = true;
            }
            GameObject.FindGameObjectWithTag("Manager").GetComponent<CameraPositionController>().joystickHide.SetActive(true);
            Variables.isPaused = false;
            Destroy(GameObject.FindWithTag("LevelExit"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
        }
        else if (name.Equals("btn_Restart"))
        {
            SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();

            GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingController>().showLoadingScreen();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<AdsManager>.Instance.RequestForMopubAd();
            Variables.isPaused = false;

			// killCount is cleared by hand here, since this path does not call Variables.Reset as
			// Home does.
			Variables.killCount = 0;
            Destroy(GameObject.FindWithTag("LevelExit"));
            // The statements after this call still run within the same click, so the gameplay
            // state and mission type are set before the reloaded scene starts.
            Application.LoadLevel("Killer_Whale_Sim2");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.GAMEPLAY);
            setMissionType();
        }
        else if (name.Equals("btn_Home")){
            Variables.isPaused = false;
            Destroy(GameObject.FindWithTag("LevelExit"));
            SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
            // Home clears run state and stops the HUD's EventHandler before the menu scene loads.
            Variables.Reset();
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().StopEverything();
            Resources.UnloadUnusedAssets();
            Application.LoadLevel("MenuScene");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
        }
    }
    /// <summary>
    /// Same mapping as the completion popup: indices 4 and 9 become BOAT_DESTRUCTION, and the
    /// target count comes from totalFoodPerLevel[currentEpisode - 1, currentLevel].
    /// </summary>
    void setMissionType()
    {
        if (UserPrefs.currentLevel == 0 || UserPrefs.currentLevel == 1 || UserPrefs.currentLevel == 6 || UserPrefs.currentLevel == 10 || UserPrefs.currentLevel == 12 || UserPrefs.currentLevel == 14 || UserPrefs.currentLevel == 16)
        {
            Constants.currentLevelType = Constants.LevelType.HUMAN_KILLING;
        }
        else if (UserPrefs.currentLevel == 2 || UserPrefs.currentLevel == 7 || UserPrefs.currentLevel == 11 || UserPrefs.currentLevel == 13 || UserPrefs.currentLevel == 17 || UserPrefs.currentLevel == 5)
        {
            Constants.currentLevelType = Constants.LevelType.ANIMAL_KILLING;
        }
        else if (UserPrefs.currentLevel == 8 || UserPrefs.currentLevel == 15 || UserPrefs.currentLevel == 3)
        {
            Constants.currentLevelType = Constants.LevelType.DOLPHIN_EATING;
        }
        else
        {
            Constants.currentLevelType = Constants.LevelType.BOAT_DESTRUCTION;
        }
        Variables.currentMissionCount = Constants.totalFoodPerLevel[UserPrefs.currentEpisode-1, UserPrefs.currentLevel];
    }
}
