/*
 * Drives the level-failed popup: Start logs the failure, adapts the buttons to the game mode and
 * to the last level, hides joystick and radar and mutes music. Home returns to the menu and Retry
 * replays the same level index after a one-second delay. Skip shows the level-end ad and then,
 * through ShowSkipMenu, either moves on when the next level is already unlocked or switches
 * GameManager to a coin-unlock or out-of-coins state. NextLevel advances the level or episode the
 * same way the completion popup does.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailListener : MonoBehaviour
{
    void Start()
    {
        // Career mode logs the one-based level number; any other mode logs a free-mode death and
        // hides Skip and Retry, leaving Home centred.
        if (Variables.currentModeType.Equals(Variables.ModeType.CAREERMODE)){
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelFailed " + (UserPrefs.currentLevel + 1));
        }
        else{
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:FreeMode:Death");
            GameObject.Find("btn_Skip").GetComponent<Image>().enabled = false;
            GameObject.Find("btn_Skip").GetComponent<Button>().interactable = false;
            GameObject.Find("btn_Retry").GetComponent<Image>().enabled = false;
            GameObject.Find("btn_Retry").GetComponent<Button>().interactable = false;
            GameObject.Find("btn_Home").GetComponent<RectTransform>().anchoredPosition = new Vector2(-5 ,-200.7f);
        }
        SingeltonBase<SoundManager>.Instance.playOtherSound(0);
        // This check also runs in free mode, so at index 17 Home is moved again to (-104, -200.7)
        // after the free-mode placement at (-5, -200.7).
        if (UserPrefs.currentLevel == 17)
        {
            GameObject.Find("btn_Skip").GetComponent<Image>().enabled = false;
            GameObject.Find("btn_Skip").GetComponent<Button>().interactable = false;
            GameObject.Find("btn_Home").GetComponent<RectTransform>().anchoredPosition = new Vector2(-104,-200.7f);
            GameObject.Find("btn_Retry").GetComponent<RectTransform>().anchoredPosition = new Vector2(56,-200.7f);
        }
        GameObject.FindWithTag("Joystick").SetActive(false);
        if (GameObject.FindWithTag("Radar")) 
        {
            GameObject.FindWithTag("Radar").SetActive(false);
        }
        SingeltonBase<SoundManager>.Instance.muteMusicExceptEffectSource();
    }

    public void onHomeBtnClick()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        Time.timeScale = 1f;
        Resources.UnloadUnusedAssets();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
        Application.LoadLevel("MenuScene");
        Destroy(GameObject.FindWithTag("LevelFail"));
    }

    public void onRetryBtnClick()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
            SingeltonBase<SoundManager>.Instance.stopRunSound();
        }
        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingController>().showLoadingScreen();
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        Time.timeScale = 1f;
        // The HUD is destroyed before the reload, and setMissionType recomputes mission type and
        // target for the unchanged level index.
        Destroy(GameObject.FindWithTag("Hud"));
        Resources.UnloadUnusedAssets();
        setMissionType();
        Destroy(GameObject.FindWithTag("LevelFail"));
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));
    }

    public void onSkipBtnClick()
    {
        Variables.isLevelSkippedFromGameplay = true;
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        Time.timeScale = 1f;
        ShowSkipMenu();
    }

    public void onCloseBtnClick()
    {
        SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
        Time.timeScale = 1f;
        Resources.UnloadUnusedAssets();
        // Close destroys whatever object carries the LevelComplete tag and loads no scene.
        Destroy(GameObject.FindWithTag("LevelComplete"));
    }

    void setInteractable()
    {
        GameObject.Find("btn_Skip").GetComponent<Button>().interactable = false;
        GameObject.Find("btn_Home").GetComponent<Button>().interactable = false;
        GameObject.Find("btn_Retry").GetComponent<Button>().interactable = false;
    }

    void ShowSkipMenu()
    {
        // Index 18 or more goes straight to the main menu. Otherwise the next level counts as
        // unlocked when currentLevel + 1 is below the episode's unlock count: with count 5, index
        // 2 skips (3 < 5) but index 4 does not (5 < 5 fails). A locked next level opens the
        // coin-unlock state when at least 50 coins are held, otherwise the out-of-coins state.
        if(UserPrefs.currentLevel +1 > 18)
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
            Application.LoadLevel("MenuScene");
        }else if (UserPrefs.currentLevel +1 < UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]){
            NextLevel();
        }else if (UserPrefs.totalCoins >= 50){
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOCKEDLEVELUNLOCK);
        }else{
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.OUTOFCOINS);
        }
    }

    /// <summary>
    /// Advances currentLevel with no upper cap, then goes to vehicle selection through the menu
    /// scene or straight into gameplay, depending on MenuManager.isVehicleMenuPresent.
    /// </summary>
    void LevelOfNextEp()
    {
        UserPrefs.currentLevel++;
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
    /// Only for an index of 18 or more with a further episode: unlocks the next episode, sets the
    /// current episode's count to 6 and the next one's to 1, and saves.
    /// </summary>
    void UnlockNextEpisode()
    {
        if (UserPrefs.currentLevel >= 18)
        {
            Debug.Log("Next Episode Unlocked");
            if (UserPrefs.currentEpisode < UserPrefs.unlockLevelsArrays.Length)
            {
                UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode] = true;
                UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] = 6;
                UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode] = 1;
                UserPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Indices 4 and 9 fall through to BOAT_DESTRUCTION. The target row is the zero-based episode
    /// and the column the level index: episode 1, level 3 gives DOLPHIN_EATING and reads
    /// totalFoodPerLevel[0, 3].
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

    public void NextLevel()
    {
        if(UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
        }
        // The loading screen is shown ahead of every branch, including the return to the main
        // menu.
        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingController>().showLoadingScreen();
        // At index 17 the episode is complete: with a further episode, that episode is unlocked,
        // becomes current from level 0 and is saved before loading; in the last episode the player
        // goes back to the main menu. Below 17 the index rises by one and gameplay loads with no
        // delay.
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
}
