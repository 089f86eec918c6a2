/*
 * Drives the level-complete popup: Start logs the finished level, freezes the gameplay HUD, raises
 * the episode's unlock count when the highest unlocked level was just beaten, and saves progress.
 * Home, Retry and Next restore sound, lock the three buttons, show the level-end ad and reset
 * Time.timeScale to 1 before leaving. Home loads the menu scene, Retry replays the same level
 * after a one-second delay, and Next moves on through NextLevel. The paths that load gameplay call
 * setMissionType first, so the mission type and target count match the level index stored in
 * UserPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteListener : MonoBehaviour
{	
    void Start()
    {
        // currentLevel is zero-based, so the logged number is one-based: index 4 is reported as
        // level 5.
        SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelComplete " + (UserPrefs.currentLevel + 1));
        SingeltonBase<SoundManager>.Instance.muteMusicExceptEffectSource();
        // The HUD teardown and pause only run when a Radar-tagged object is active; without one
        // the Hud, Joystick and Manager lookups are skipped.
        if (GameObject.FindWithTag("Radar")) 
		{
			GameObject.FindWithTag("Radar").SetActive(false);
			GameObject.FindWithTag("Hud").GetComponent<CanvasGroup>().alpha = 0;
			GameObject.FindWithTag("Joystick").SetActive(false);
			GameObject.FindWithTag("Manager").GetComponent<PauseResume>().pauseGame();		
		}
        SingeltonBase<SoundManager>.Instance.playOtherSound(1);
        // unlockLevelsArrays holds, per one-based episode, how many levels are unlocked, so a
        // value equal to currentLevel + 1 means the level just won is the last unlocked one.
        // Example: count 3 and currentLevel 2 gives 3 == 3, so the count becomes 4. At index 17,
        // the last of 18 levels, the count is left as is.
        if (UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] == UserPrefs.currentLevel + 1 &&
            UserPrefs.currentLevel < 17)
		{
			UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] = UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] + 1;
		}
        UserPrefs.Save();
        // At the final level there is no next level in this episode, so Next is hidden and
        // disabled and Home and Retry are moved to fill the row.
        if(UserPrefs.currentLevel == 17)
        {
            GameObject.Find("btn_Next").GetComponent<Image>().enabled = false;
            GameObject.Find("btn_Next").GetComponent<Button>().interactable = false;
            GameObject.Find("btn_Home").GetComponent<RectTransform>().anchoredPosition = new Vector2(-88,-193);
            GameObject.Find("btn_Retry").GetComponent<RectTransform>().anchoredPosition = new Vector2(59,-193);
        }
    }

    public void onHomeBtnClick()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }
        setInteractable();
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        // Time.timeScale is global and survives scene loads, so it is set back to 1 here whatever
        // the pause left it at.
        Time.timeScale = 1f;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
        Application.LoadLevel("MenuScene");
    }

    public void onRetryBtnClick()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }
        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingController>().showLoadingScreen();
        setInteractable();
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        Time.timeScale = 1f;
        // The level index is unchanged, so this only recomputes mission type and target count for
        // the replayed level.
        setMissionType();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));
        
    }

    public void onNextBtnClick()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }
        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingController>().showLoadingScreen();
        setInteractable();
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        Time.timeScale = 1f;
        NextLevel();
    }

    /// <summary>
    /// Close locks the buttons but changes no game state and loads no scene; the popup and the
    /// current scene stay in place.
    /// </summary>
    public void onCloseBtnClick()
    {
        setInteractable();
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        Time.timeScale = 1f;
        Resources.UnloadUnusedAssets();
    }

    void setInteractable()
    {
        GameObject.Find("btn_Next").GetComponent<Button>().interactable = false;
        GameObject.Find("btn_Home").GetComponent<Button>().interactable = false;
        GameObject.Find("btn_Retry").GetComponent<Button>().interactable = false;
    }

    void NextLevel()
    {

        // A next index of 18 or more means the episode's last level was finished. Example: episode
        // 1 with three entries in unlockLevelsArrays marks index 1 of episodeUnlockArray, makes
        // currentEpisode 2 and currentLevel 0, and saves before the mission is set up; in the last
        // episode Next returns to the main menu instead.
        if (UserPrefs.currentLevel + 1 >= 18)
        {
            if (UserPrefs.currentEpisode < UserPrefs.unlockLevelsArrays.Length)
            {
                UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode] = true;
                UserPrefs.currentEpisode += 1;
                UserPrefs.currentLevel = 0;
                UserPrefs.Save();
                setMissionType();
                Resources.UnloadUnusedAssets();
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
                StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(0f));
            }
            else
            {
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
                Application.LoadLevel("MenuScene");
            }
        }
        else
        {
            // Within an episode the index simply advances by one, e.g. 5 to 6, and gameplay loads
            // with no delay.
            if (UserPrefs.currentLevel < 17)
            {
                UserPrefs.currentLevel += 1;
            }
            setMissionType();
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
            StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(0f));
            
        }
    }

    void LevelOfNextEp()
    {
       
        if (UserPrefs.currentLevel < 17)
        {
            UserPrefs.currentLevel += 1;
        }
        if (SingeltonBase<MenuManager>.Instance.isVehicleMenuPresent)
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
            Application.LoadLevel("MenuScene");
        }
        else
        {
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
            StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(0f));
        }
    }

    /// <summary>
    /// Acts only when currentLevel is 18 or more and a further episode exists: it marks the next
    /// episode unlocked, sets the current episode's unlock count to 6 and the next one's to 1, then
    /// saves.
    /// </summary>
    void UnlockNextEpisode()
    {
        if (UserPrefs.currentLevel >= 18)
        {
            Debug.Log("Next Episode Unlocked");
            if (UserPrefs.currentEpisode < UserPrefs.unlockLevelsArrays.Length)
            {
                UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode] = true;
                UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode -1] = 6;
                UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode] = 1;
                UserPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Indices 4 and 9 match none of the listed values and fall through to BOAT_DESTRUCTION. The
    /// target count is read by zero-based episode row and level column: episode 2, level 4 reads
    /// totalFoodPerLevel[1, 4].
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
