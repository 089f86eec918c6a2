/*
 * Exercises the menu and pop-up screens: mode selection and its free-mode lock, the skin shop,
 * both rating prompts and the settings panel. Each test either loads the menu scene or starts
 * level 0 and spawns a prompt prefab from Resources. It then presses the prompt's buttons through
 * their listener methods and advances the host. Assertions cover UI state, game state, saved
 * UserPrefs (often re-read with UserPrefs.Load to prove they were written), opened store URLs and
 * analytics calls. Buttons and panels are found by scene name or tag, so the prefabs must keep
 * those names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest, System.IDisposable
{
    public void Dispose() { UserPrefs.isAmazonBuild = false; }

    /// <summary>
    /// GameObject.Find only sees active objects, so the named button must be on screen when this is
    /// called.
    /// </summary>
    static T Btn<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    static GameObject[] Menus { get { return MenuManager.Instance.menus; } }
    static string Icon(string name) { return Btn<Image>(name).sprite.name; }

    /// <summary>
    /// The prompt is spawned over a running level 0, and one step lets its start-up code run before
    /// any button is pressed.
    /// </summary>
    static void Prompt(string path)
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Object.Instantiate(Resources.Load(path));
        Host.Step();
    }

    /// <summary>
    /// The count written to unlockLevelsArrays[0] before the menu scene loads decides the free-mode
    /// lock. SwitchNextMenu moves from the first menu to Menus[1], which must carry ModeSelection.
    /// </summary>
    static ModeSelection OpenModes(int openLevels)
    {
        UserPrefs.unlockLevelsArrays[0] = openLevels;
        Host.LoadScene(Builders.Menu);
        Host.Step();
        MenuManager.Instance.SwitchNextMenu();
        return Menus[1].GetComponent<ModeSelection>();
    }

    [Fact]
    public void ModeSelectionPicksCareerGoesBackAndStartsOpenFreeMode()
    {
        // Seven open levels is the lowest count the tests show unlocking free mode; the next test
        // uses 6 and sees it locked.
        ModeSelection modes = OpenModes(7);
        Assert.False(modes.freemode_lock_image.enabled);
        // The mode is preset to FREEMODE so that the career button is seen changing it, not just
        // leaving a default in place.
        Variables.currentModeType = Variables.ModeType.FREEMODE;
        modes.onCareerModeBtnClick();
        Assert.Equal(Variables.ModeType.CAREERMODE, Variables.currentModeType);
        Assert.True(Menus[2].activeSelf);
        modes.onBackBtnClick();
        Assert.True(Menus[1].activeSelf && !Menus[2].activeSelf);
        modes.onFreeModeBtnClick();
        Host.Step(2);
        Assert.Equal(Variables.ModeType.FREEMODE, Variables.currentModeType);
        Assert.Equal(Builders.Gameplay, Application.loadedLevelName);
    }

    [Fact]
    public void FreeModeBelowSevenOpenLevelsStaysLockedAndOffersTheVideoAd()
    {
        // At 6 open levels the free-mode button must not start a game: the mode stays CAREERMODE,
        // the menu scene stays loaded and the video-ad confirmation clone appears.
        ModeSelection modes = OpenModes(6);
        Assert.True(modes.freemode_lock_image.enabled);
        modes.onFreeModeBtnClick();
        Host.Step(2);
        Assert.NotNull(GameObject.Find("VideoAdConfirmation(Clone)"));
        Assert.Equal(Variables.ModeType.CAREERMODE, Variables.currentModeType);
        Assert.Equal(Builders.Menu, Application.loadedLevelName);
    }

    [Fact]
    public void SkinShopShowsLocksPriceCoinsAndTheSelectedSkin()
    {
        // Skin 2 is marked unlocked and skin 1 selected, with 700 coins, so the buy panel is shown
        // for the selected skin 1 and hidden once skin 2 is selected.
        UserPrefs.playerUnlockArray[2] = true;
        UserPrefs.playerID = 1;
        UserPrefs.totalCoins = 700;
        Host.LoadScene(Builders.Menu);
        Host.Step();
        PlayerBuyController shop = Object.FindObjectOfType<PlayerBuyController>();
        shop.setSelectedButton();
        // Expected pattern over the first four buttons: child 1 is active for odd indices (1 and
        // 3), and child 0 is active only at index 1, the selected playerID.
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i % 2 == 1, shop.playerButtons[i].transform.GetChild(1).gameObject.activeSelf);
            Assert.Equal(i == 1, shop.playerButtons[i].transform.GetChild(0).gameObject.activeSelf);
        }
        Assert.True(shop.buyPanel.activeSelf);
        Assert.Contains("500", shop.playerUnlockText.text);
        Assert.Equal("700", shop.totalCoins.text);
        // setBuyPanel is called again after the selection changes; the panel reflects playerID
        // only when this call is made.
        UserPrefs.playerID = 2;
        shop.setBuyPanel();
        Assert.False(shop.buyPanel.activeSelf);
    }

    [Fact]
    public void StarRatingFillsStarsThenOpensTheStoreAndReturnsToLevelComplete()
    {
        Prompt("uGUIMenus/RateUsStars");
        // Pressing star 3 must light filled images 1 to 3 and leave empty images 4 and 5 showing;
        // the loop checks both rows for each index.
        Btn<RateUsContoller>("Star3").BtnOnClick();
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal(i <= 3, GameObject.Find("FilledStars").transform.FindChild("Image" + i).gameObject.activeSelf);
            Assert.Equal(i > 3, GameObject.Find("EmptyStars").transform.FindChild("Image" + i).gameObject.activeSelf);
        }
        // The store is opened after a delay; running 0.6 s covers it, and Single() fails if the
        // URL was opened more than once.
        Host.Run(0.6f);
        Assert.StartsWith("market://", Application.OpenedURLs.Single());
        Assert.True(UserPrefs.isRatesUS);
        Assert.Null(GameObject.FindWithTag("RateUs"));
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, GameManager.Instance.GetCurrentGameState());
    }

    [Fact]
    public void RatePromptYesSavesTheFlagOpensTheStoreAndCloses()
    {
        Prompt("uGUIMenus/RateUs");
        Btn<LevelRateUsListener>("btn_Yes").BtnOnClick();
        Host.Run(0.6f);
        // Reloading from storage proves the rated flag was saved, not only set in memory.
        UserPrefs.Load();
        Assert.True(UserPrefs.isRatesUS);
        Assert.StartsWith("market://", Application.OpenedURLs.Single());
        Assert.Null(GameObject.FindWithTag("RateUs"));
    }

    [Theory]
    [InlineData("btn_Never", "RateUS:Later")]
    [InlineData("btn_Cancel", "RateUS:Cancel")]
    public void RatePromptNeverOrCancelRestoresLevelCompleteAndCloses(string button, string logged)
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // The state is forced to LEVELCOMPLETE so the level-complete panel exists under the prompt
        // for the alpha check below.
        GameManager.Instance.ChangeState(GameManager.SoundState.NONE, GameManager.GameState.LEVELCOMPLETE);
        Object.Instantiate(Resources.Load("uGUIMenus/RateUs"));
        Host.Step();
        CanvasGroup panel = GameObject.FindWithTag("LevelComplete").GetComponent<CanvasGroup>();
        // The panel is dimmed to 0.3 by hand so that a return to 1 shows Never or Cancel restoring
        // it; each button must also log its own analytics key and open no URL.
        panel.alpha = 0.3f;
        Btn<LevelRateUsListener>(button).BtnOnClick();
        Host.Step();
        Assert.Equal(1f, panel.alpha);
        Assert.Contains(logged, AnalyticsService.Calls);
        Assert.Null(GameObject.FindWithTag("RateUs"));
        Assert.Empty(Application.OpenedURLs);
    }

    [Fact]
    public void RatePromptStarLightsItsStarsAndOpensTheAmazonPageOnAmazonBuilds()
    {
        UserPrefs.isAmazonBuild = true;
        Prompt("uGUIMenus/RateUs");
        Btn<LevelRateUsListener>("btn_Star2").BtnOnClick();
        for (int i = 1; i <= 5; i++)
            Assert.Equal(i <= 2, Btn<Toggle>("Image" + i).isOn);
        Host.Run(0.6f);
        Assert.StartsWith("amzn://", Application.OpenedURLs.Single());
    }

    /// <summary>
    /// Each toggle is pressed once and prefs are reloaded, so the checks that follow read saved
    /// values and see one flip from the starting state.
    /// </summary>
    static void ClickToggles()
    {
        foreach (string toggle in new[] { "SoundToggle", "MusicToggle", "RecordingToggle" })
            Btn<LevelSettingsListener>(toggle).BtnOnClick();
        UserPrefs.Load();
    }

    /// <summary>
    /// The cancel button is looked up under the LevelSettings object, since other prompts also have
    /// a child named btn_Cancel.
    /// </summary>
    static void CancelSettings()
    {
        GameObject.FindWithTag("LevelSettings").transform.FindChild("btn_Cancel").GetComponent<LevelSettingsListener>().BtnOnClick();
        Host.Step();
    }

    [Fact]
    public void SettingsTogglesFlipSaveSwapIconsAndMuteThenCancelReturns()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // Pausing first means Cancel must hand control back to GAMEPLAY; the assertions after
        // CancelSettings check that.
        Hud.OnPauseClick();
        Object.Instantiate(Resources.Load("uGUIMenus/LevelSettings"));
        Host.Step();
        ClickToggles();
        // From the default prefs one press turns sound and music off and recording on; muting
        // shows on the second AudioSource under SoundManager.
        Assert.False(UserPrefs.isSound || UserPrefs.isMusic);
        Assert.True(UserPrefs.recordEnabled);
        Assert.Equal("sound-off", Icon("SoundToggle"));
        Assert.Equal("music-off", Icon("MusicToggle"));
        Assert.True(SoundManager.Instance.GetComponentsInChildren<AudioSource>()[1].mute);
        CancelSettings();
        Assert.Null(GameObject.FindWithTag("LevelSettings"));
        Assert.Equal(GameManager.GameState.GAMEPLAY, GameManager.Instance.GetCurrentGameState());
        // Second case: settings opened after Home is pressed on the level-complete panel. Cancel
        // must then leave no level-complete panel behind.
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Camera.main.GetComponent<GameOverManager>().LevelComplete();
        Host.Step();
        GameObject.FindWithTag("LevelComplete").GetComponent<LevelCompleteListener>().onHomeBtnClick();
        Host.Step();
        Object.Instantiate(Resources.Load("uGUIMenus/LevelSettings"));
        Host.Step();
        CancelSettings();
        Assert.Null(GameObject.FindWithTag("LevelComplete"));
    }

    [Fact]
    public void SettingsShowSavedOffFlagsAndTurnThemBackOn()
    {
        // Starting from saved off flags, the panel must open showing the off icons; one press of
        // each toggle then turns sound and music on, recording off, and unmutes every AudioSource.
        UserPrefs.isSound = UserPrefs.isMusic = false;
        UserPrefs.recordEnabled = true;
        Prompt("uGUIMenus/LevelSettings");
        Assert.Equal("sound-off", Icon("SoundToggle"));
        ClickToggles();
        Assert.True(UserPrefs.isSound && UserPrefs.isMusic && !UserPrefs.recordEnabled);
        Assert.Equal("sound-on", Icon("SoundToggle"));
        Assert.Equal("music-on", Icon("MusicToggle"));
        Assert.DoesNotContain(SoundManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.mute);
    }
}
