/*
 * Covers the in-level panels: pause, restart, home, level complete, level fail, skip and the
 * mission intro. Each test starts a level, opens a panel with the pause button or by forcing a
 * GameManager state, presses its buttons and advances the host. The checks cover time scale, game
 * state, the level and level type loaded next, the scene name, and unlock progress saved in
 * UserPrefs (reloaded before checking). Several theories walk the edge levels 17 and 18, episode
 * changes and coin thresholds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    static GameManager.GameState State { get { return GameManager.Instance.GetCurrentGameState(); } }
    static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// Forcing the state with SoundState.NONE opens that state's panel; one step lets it build
    /// before its buttons are looked up.
    /// </summary>
    static void Open(GameManager.GameState state)
    {
        GameManager.Instance.ChangeState(GameManager.SoundState.NONE, state);
        Host.Step();
    }

    /// <summary>
    /// The pause panel's buttons are found by name, so this returns the listener of one of Resume,
    /// Restart or Home.
    /// </summary>
    static LevelExitListener Pause(string button)
    {
        Hud.OnPauseClick();
        Host.Step();
        return GameObject.Find(button).GetComponent<LevelExitListener>();
    }

    [Fact]
    public void PauseButtonStopsTimeAndRadarAndResumeRestoresThem()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Radar radar = GameObject.FindWithTag("Radar").GetComponent<Radar>();
        GameObject dim = new GameObject("Background");
        dim.SetActive(false);
        SubMenuManager.Instance.background = dim;
        LevelExitListener resume = Pause("btn_Resume");
        Assert.True(dim.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(radar.enabled);
        Assert.True(Variables.isPaused);
        // The pause button is pressed again before Resume; Resume must still restore time, the
        // radar and the joystick, and the final pause shows the cycle can repeat.
        Hud.OnPauseClick();
        resume.BtnOnClick();
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(radar.enabled && !Variables.isPaused);
        Assert.NotNull(GameObject.FindWithTag("Joystick"));
        Assert.Null(GameObject.FindWithTag("LevelExit"));
        Assert.Equal(GameManager.GameState.GAMEPLAY, State);
        Pause("btn_Resume");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsEachLevelWithTheMissionTypeOfTheTable()
    {
        // One letter per level 0 to 17. Restart must reload each level with the type whose index
        // is the letter's position in "HADB"; for example level 2 reads 'A', index 1.
        const string types = "HHADBAHADBHAHAHDHA";
        for (int level = 0; level < 18; level++)
        {
            // Each level is started as KILLING and the mission count zeroed, so the type and count
            // seen after Restart can only come from the restart.
            PlayLevel(level, Constants.LevelType.KILLING);
            Variables.currentMissionCount = 0;
            Pause("btn_Restart").BtnOnClick();
            Host.Step();
            Assert.Equal((Constants.LevelType)"HADB".IndexOf(types[level]), Constants.currentLevelType);
            // After Restart the mission count must be refilled from row 0 of totalFoodPerLevel at
            // the level's column.
            Assert.Equal(Constants.totalFoodPerLevel[0, level], Variables.currentMissionCount);
            Assert.Null(GameObject.FindWithTag("LevelExit"));
            Assert.Equal(GameManager.GameState.GAMEPLAY, State);
        }
    }

    [Fact]
    public void HomeFromPauseResetsTheLevelValuesAndLoadsTheMenu()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Variables.isChallengeOn = true;
        Pause("btn_Home").BtnOnClick();
        Host.Step();
        Assert.Equal(Builders.Menu, Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.MAINMENU, State);
        Assert.False(Variables.isChallengeOn || Variables.isPaused);
        Assert.Equal(0, Variables.killCount);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Levels are zero-based. With 5 open, finishing level 4 (the highest open one) raises the
    /// count to 6 in episode 1 or 2; finishing level 2 leaves 5; with 18 open, level 17 leaves 18.
    /// LevelComplete is called twice, yet only one panel appears and the count grows by one.
    /// </summary>
    [Theory]
    [InlineData(5, 4, 6, 1)]
    [InlineData(5, 4, 6, 2)]
    [InlineData(5, 2, 5, 1)]
    [InlineData(18, 17, 18, 1)]
    public void LevelCompleteUnlocksOnlyAfterTheHighestOpenLevelOncePerPanel(int open, int level, int unlocked, int episode)
    {
        UserPrefs.currentEpisode = episode;
        UserPrefs.unlockLevelsArrays[episode - 1] = open;
        PlayLevel(level, Constants.LevelType.HUMAN_KILLING);
        GameOverManager end = Camera.main.GetComponent<GameOverManager>();
        end.LevelComplete();
        end.LevelComplete();
        Host.Step(2);
        Assert.Single(Tagged("LevelComplete"));
        UserPrefs.Load();
        Assert.Equal(unlocked, UserPrefs.unlockLevelsArrays[episode - 1]);
    }

    /// <summary>
    /// Rows: level 8 goes to level 9 as BOAT_DESTRUCTION ('B' in the restart table); level 17 of
    /// episode 1 goes to level 0 of episode 2 as HUMAN_KILLING, from either panel; level 17 of
    /// episode 2 returns to the menu and keeps level 17 and its KILLING type.
    /// </summary>
    [Theory]
    [InlineData(8, 1, 9, Constants.LevelType.BOAT_DESTRUCTION, Builders.Gameplay, false)]
    [InlineData(17, 1, 0, Constants.LevelType.HUMAN_KILLING, Builders.Gameplay, false)]
    [InlineData(17, 1, 0, Constants.LevelType.HUMAN_KILLING, Builders.Gameplay, true)]
    [InlineData(17, 2, 17, Constants.LevelType.KILLING, Builders.Menu, false)]
    public void NextPlaysTheNextLevelOrOpensTheNextEpisodeOrGoesToTheMenu(int level, int episode, int next, Constants.LevelType type, string scene, bool fromFail)
    {
        UserPrefs.currentEpisode = episode;
        PlayLevel(level, Constants.LevelType.KILLING);
        if (fromFail)
        {
            Open(GameManager.GameState.LEVELFAIL);
            GameObject.FindWithTag("LevelFail").GetComponent<LevelFailListener>().NextLevel();
        }
        else
        {
            Open(GameManager.GameState.LEVELCOMPLETE);
            GameObject.FindWithTag("LevelComplete").GetComponent<LevelCompleteListener>().onNextBtnClick();
        }
        Host.Step(3);
        Assert.Equal(next, UserPrefs.currentLevel);
        Assert.Equal(type, Constants.currentLevelType);
        Assert.Equal(scene, Application.loadedLevelName);
        UserPrefs.Load();
        // Episode 2 must become unlocked and current only when the last level of episode 1 was
        // finished; every other row leaves both alone.
        Assert.Equal(level == 17 && episode == 1, UserPrefs.episodeUnlockArray[1]);
        Assert.Equal(level == 17 && episode == 1 ? 2 : episode, UserPrefs.currentEpisode);
    }

    /// <summary>
    /// hidden is a space-separated list checked with string.Contains, so each button whose name
    /// appears in it must be non-interactable with its Image off, and every other button stays
    /// usable and visible.
    /// </summary>
    [Theory]
    [InlineData(Variables.ModeType.CAREERMODE, 17, GameManager.GameState.LEVELCOMPLETE, "btn_Next")]
    [InlineData(Variables.ModeType.CAREERMODE, 17, GameManager.GameState.LEVELFAIL, "btn_Skip")]
    [InlineData(Variables.ModeType.FREEMODE, 3, GameManager.GameState.LEVELFAIL, "btn_Skip btn_Retry")]
    public void TheLastLevelHidesNextAndSkipAndFreeModeFailKeepsOnlyHome(Variables.ModeType mode, int level, GameManager.GameState panel, string hidden)
    {
        Variables.currentModeType = mode;
        PlayLevel(level, Constants.LevelType.HUMAN_KILLING);
        Open(panel);
        string tag = panel == GameManager.GameState.LEVELFAIL ? "LevelFail" : "LevelComplete";
        foreach (Button button in GameObject.FindWithTag(tag).GetComponentsInChildren<Button>())
        {
            Assert.Equal(!hidden.Contains(button.name), button.interactable);
            Assert.Equal(!hidden.Contains(button.name), button.GetComponent<Image>().enabled);
        }
    }

    [Fact]
    public void DyingOpensTheFailPanelAndRetryPlaysTheLevelAgain()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // Fifteen hits of 5 are expected to kill the player; the fail panel is then checked after
        // 2.1 s.
        for (int i = 0; i < 15; i++) Player.GetComponent<Player>().GetHit(5);
        Host.Run(2.1f);
        Assert.Equal(GameManager.GameState.LEVELFAIL, State);
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(GameObject.FindWithTag("Joystick"));
        GameObject.FindWithTag("LevelFail").GetComponent<LevelFailListener>().onRetryBtnClick();
        // Retry is checked after 1.1 s: the fail panel gone, the player alive, time at 1 and the
        // joystick back.
        Host.Run(1.1f);
        Assert.Null(GameObject.FindWithTag("LevelFail"));
        Assert.Equal(GameManager.GameState.GAMEPLAY, State);
        Assert.False(Variables.isDead);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.FindWithTag("Joystick"));
    }

    /// <summary>
    /// From level 1: with 3 open, level 2 is open and Skip plays it as ANIMAL_KILLING. With 2 open
    /// it is locked, the fail panel stays and 50 coins brings the unlock offer while 49 brings the
    /// out-of-coins panel, leaving the current level at 1.
    /// </summary>
    [Theory]
    [InlineData(3, 0, 2, null)]
    [InlineData(2, 50, 1, "LockedLevelUnlock")]
    [InlineData(2, 49, 1, "OutOfCoins")]
    public void SkipPlaysAnOpenNextLevelElseOffersTheUnlockOrOutOfCoins(int open, int coins, int level, string offer)
    {
        UserPrefs.unlockLevelsArrays[0] = open;
        UserPrefs.totalCoins = coins;
        PlayLevel(1, Constants.LevelType.HUMAN_KILLING);
        Open(GameManager.GameState.LEVELFAIL);
        GameObject.FindWithTag("LevelFail").GetComponent<LevelFailListener>().onSkipBtnClick();
        Host.Step(3);
        Assert.Equal(level, UserPrefs.currentLevel);
        Assert.Equal(offer == null, GameObject.FindWithTag("LevelFail") == null);
        if (offer != null) Assert.NotNull(GameObject.FindWithTag(offer));
        else Assert.Equal(Constants.LevelType.ANIMAL_KILLING, Constants.currentLevelType);
    }

    [Fact]
    public void MissionIntroTypesTheBriefingAndCancelStartsTheTutorial()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // Just after load the briefing shows only its first character; after 1 s it must hold the
        // full typed text.
        Assert.Equal("追捕 3 人", Label("Objective"));
        Assert.Equal("凯", Label("Briefing"));
        Host.Run(1f);
        Assert.Equal("凯莉在海滩边游泳\n 在她逃跑前抓住她！", Label("Briefing"));
        SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
        // The camera target is cleared first so the EmptyBody2 check proves Cancel sets it. Cancel
        // must also start tutorial 1, request an interstitial and close the intro.
        follow.target = null;
        GameObject.FindWithTag("LevelStart").GetComponent<MissionTypeWriterController>().OnBtnCancel();
        Host.Step();
        Assert.Equal(1, Variables.currentTutorial);
        Assert.Equal("EmptyBody2", follow.target.name);
        Assert.Contains("RequestInterstitial", AdService.Calls);
        Assert.Null(GameObject.FindWithTag("LevelStart"));
    }

    [Fact]
    public void FreeModeIntroShowsTheFreeModeLines()
    {
        Variables.currentModeType = Variables.ModeType.FREEMODE;
        PlayLevel(5, Constants.LevelType.ANIMAL_KILLING);
        // Free mode replaces the mission's objective and briefing with the free-mode lines,
        // checked after 2 s of typing.
        Host.Run(2f);
        Assert.Equal("自由模式", Label("Objective"));
        Assert.Equal("Free Mode.\nKill to your hearts content.", Label("Briefing"));
    }
}
