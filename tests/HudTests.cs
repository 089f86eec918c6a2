/*
 * Checks the HUD against the game clock: panel fades, the 10 s health-bar display and low-health
 * warning, the swim buttons and surface jump, and button sprites and pause. It also covers the
 * kill-count label, challenge areas with their timer and payout, and the hint arrow's choice of
 * target. Every test starts level 0 of the human-killing type. Values are read through Hud fields,
 * tagged objects and the helpers below. Timer is the lbl_TimeHUD label text, Hint is the
 * ArrowDirectionController, and AssertPointsAt compares the AlignedArrow's forward with the
 * direction to a target.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
    static string Timer { get { return GameObject.FindWithTag("lbl_TimeHUD").GetComponent<Text>().text; } }
    static ArrowDirectionController Hint { get { return Object.FindObjectOfType<ArrowDirectionController>(); } }

    static void AssertPointsAt(GameObject target)
    {
        Transform arrow = GameObject.FindWithTag("AlignedArrow").transform;
        // A dot product above 0.999 between unit vectors keeps the arrow within about 2.6 degrees
        // of the target.
        Assert.True(Vector3.Dot(arrow.forward, (target.transform.position - arrow.position).normalized) > 0.999f);
    }

    /// <summary>
    /// The player's body entering the area's trigger. Leaving is sent directly as OnTriggerExit
    /// where a test needs it.
    /// </summary>
    static void Enter(GameObject area) { area.SendMessage("OnTriggerEnter", PlayerBody); }

    [Fact]
    public void LevelDescriptionFadesInAndOutAndTheIntroCancelShowsTheTutorial()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Assert.All(new[] { Hud.playerHealthPanel, Hud.enemyHealthPanel, Hud.bloodyScreen, Hud.tutorialChallengePanel }, panel => Assert.Equal(0f, panel.alpha));
        Assert.Equal(Constants.LEVEL_DESCRIPTION[0], Hud.levelDescription.text);
        // At the start the four panels are invisible, the description matches level 0 and the
        // kill-count label reads 3.
        Assert.Equal("3", Hud.killCount.text);
        Host.Run(0.5f);
        // The description fades in: between 0.3 and 0.7 at 0.5 s, full at 1.1 s and gone again by
        // 7.1 s.
        Assert.InRange(Hud.levelDescriptionPanel.alpha, 0.3f, 0.7f);
        Host.Run(0.6f);
        Assert.Equal(1f, Hud.levelDescriptionPanel.alpha);
        Host.Run(6f);
        Assert.Equal(0f, Hud.levelDescriptionPanel.alpha);
        // Cancelling the mission intro shows tutorial description 1 with its panel at full alpha.
        GameObject.FindWithTag("LevelStart").GetComponent<MissionTypeWriterController>().OnBtnCancel();
        Assert.Equal(Constants.TUTORIAL_DESCRIPTION[1], Hud.tutorialDescription.text);
        Assert.Equal(1f, Hud.tutorialChallengePanel.alpha);
    }

    [Fact]
    public void AHitShowsTheHealthBarFor10sAndLowHealthKeepsItUpWithTheWarning()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Player.GetComponent<Player>().GetHit(1);
        // The bar stays up at 9.9 s after a hit and is hidden by 10.1 s.
        Host.Run(9.9f);
        Assert.Equal(1f, Hud.playerHealthPanel.alpha);
        Host.Run(0.2f);
        Assert.Equal(0f, Hud.playerHealthPanel.alpha);
        // With the bar at 0.3 before the hit, the panel is still up 11 s later, and the feed
        // warning has started fading in.
        Hud.playerHealthBar.fillAmount = 0.3f;
        Player.GetComponent<Player>().GetHit(1);
        Host.Run(11f);
        Assert.Equal(1f, Hud.playerHealthPanel.alpha);
        FeedPlayerController feed = Object.FindObjectOfType<FeedPlayerController>();
        Assert.True(feed.startFade);
        Assert.True(feed.GetComponent<CanvasGroup>().alpha > 0f);
    }

    [Fact]
    public void UpAndDownButtonsSwimAndTheJumpAtTheSurfaceEndsInTwoSteps()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        RotatePlayerUpDown body = Player.GetComponent<RotatePlayerUpDown>();
        Hud.OnBottomButtonDown();
        Host.Run(1f);
        Hud.OnBottomButtonUp();
        // Holding the bottom button for 1 s ends at height 105, where the jump button is hidden.
        // Holding the top button for 2 s ends at 114, where it shows.
        Assert.Equal(105f, Player.transform.position.y, 1);
        Assert.Equal(0f, Hud.jumpBtn.alpha);
        Hud.OnTopButtonDown();
        Host.Run(2f);
        Hud.OnTopButtonUp();
        Assert.Equal(114f, Player.transform.position.y, 1);
        Assert.Equal(1f, Hud.jumpBtn.alpha);
        Hud.OnJumpBtnClick();
        Host.Step();
        // One step after the jump click, Jump is set, JumpUp is clear and the player is above 116.
        // The next step clears Jump, the two steps of the test name.
        Assert.True(body.Jump && !body.JumpUp);
        Assert.True(Player.transform.position.y > 116f);
        Host.Step();
        Assert.False(body.Jump);
    }

    [Fact]
    public void CameraPauseAndTriggerButtonSprites()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Hud.OnCameraBtnClick();
        Assert.Equal(15f, Camera.main.GetComponent<SmoothFollow>().distance);
        // A body contact with a swimmer swaps the trigger button to its attack sprites.
        Touch(Tagged("Human")[0], PlayerBody);
        Assert.Equal("attack-up", Hud.triggerButton.sprite.name);
        Assert.Equal("attack-p", Hud.triggerButton.GetComponent<Button>().spriteState.pressedSprite.name);
        Hud.OnPauseClick();
        Host.Step();
        Assert.NotNull(GameObject.FindWithTag("LevelExit"));
        // One step after pause, the LevelExit object exists and time is stopped.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void NegativeKillCountShowsZero()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // A negative count is shown as 0, not as -2.
        Variables.killCount = -2;
        Hud.SetKillCount();
        Assert.Equal("0", Hud.killCount.text);
    }

    [Fact]
    public void AnAreaOpensOnePickerLeavingRemovesItAndATimedOutChallengeReopensIt()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        GameObject area = Spawn(Builders.ChallengeArea("ChallengeArea3"), Vector3.zero);
        Enter(area);
        // A second enter must not open a second picker. ChallengeArea3 sets areaID to 2.
        Enter(area);
        Assert.Single(Tagged("QuestPickPanel"));
        Assert.Equal(2, Variables.areaID);
        area.SendMessage("OnTriggerExit", PlayerBody);
        // After the exit the picker stays through 2.4 s and is gone by 2.6 s.
        Host.Run(2.4f);
        Assert.Single(Tagged("QuestPickPanel"));
        Host.Run(0.2f);
        Assert.Empty(Tagged("QuestPickPanel"));
        Variables.isChallengeOn = true;
        // While a challenge is on, entering the area opens no picker.
        Enter(area);
        Assert.Empty(Tagged("QuestPickPanel"));
        Hud.setChallengeTimer();
        Host.Run(74.5f);
        // At 74.5 s the label already reads 0:00 with the challenge still on. By 75.5 s the
        // challenge has timed out and the area's picker has reopened.
        Assert.Equal("0:00", Timer);
        Assert.True(Variables.isChallengeOn);
        Host.Run(1f);
        Assert.False(Variables.isChallengeOn);
        Assert.Single(Tagged("QuestPickPanel"));
    }

    [Fact]
    public void ChallengeTimerHoldsWhilePausedAndShowsMinutesAndTwoDigitSeconds()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Variables.selectedChallengeID = 1;
        Hud.setChallengeTimer();
        Host.Step();
        Assert.Equal("1:14", Timer);
        Variables.isPaused = true;
        // While paused for 3 s the label holds at 1:14. Five unpaused seconds take it to 1:09, so
        // seconds always show two digits.
        Host.Run(3f);
        Assert.Equal("1:14", Timer);
        Variables.isPaused = false;
        Host.Run(5f);
        Assert.Equal("1:09", Timer);
    }

    [Fact]
    public void ChallengeSuccessStopsTheTimerAndPaysTheAreasCoinsAndScoreAfter2s()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Enter(Spawn(Builders.ChallengeArea("ChallengeArea3"), Vector3.zero));
        Variables.selectedChallengeID = 1;
        Hud.setChallengeTimer();
        Host.Step();
        Hud.StopTimerOnSuccess();
        // The payout comes between 1.9 s and 2.1 s after success. ChallengeArea3 pays 19 coins and
        // 190 score, and the timer stays frozen at 1:29.
        Host.Run(1.9f);
        Assert.Equal(0, UserPrefs.totalCoins);
        Host.Run(0.2f);
        Assert.Equal("1:29", Timer);
        Assert.Equal(19, UserPrefs.totalCoins);
        Assert.Equal(190, UserPrefs.totalScore);
        Assert.Equal("19", GameObject.Find("Amount").GetComponent<Text>().text);
    }

    [Fact]
    public void HintArrowPointsAtTheNearestTargetOfAFetchingQuestAndHides()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Variables.selectedChallengeID = 2;
        GameObject far = Tagged("Human")[2];
        // The player stands 5 units behind the third swimmer, which is the target this quest must
        // pick.
        Player.transform.position = far.transform.position + Vector3.back * 5f;
        Hint.EnableHintArrow();
        Host.Step();
        AssertPointsAt(far);
        // The arrow itself must sit within 10 units of the player.
        Assert.True(Vector3.Distance(Player.transform.position, GameObject.FindWithTag("AlignedArrow").transform.position) < 10f);
        Hint.HideArrow();
        // Hiding disables the arrow mesh's renderer and clears the hint flag.
        Assert.False(GameObject.Find("ArrowMesh").GetComponent<MeshRenderer>().enabled);
        Assert.False(Variables.hintActive);
    }

    /// <summary>
    /// With the player next to swimmer 2, area 3 with challenge 4 picks swimmer 2 as the nearest.
    /// Area 4 with challenge 2 picks swimmer 0, the first match, even though swimmer 2 is nearer.
    /// </summary>
    [Theory]
    [InlineData(3, 4, 2)]
    [InlineData(4, 2, 0)]
    public void FetchingQuestsOfAreas0To3TakeTheNearestTargetOthersTheFirstMatch(int area, int challenge, int target)
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Variables.areaID = area;
        Variables.selectedChallengeID = challenge;
        GameObject[] swimmers = Tagged("Human");
        Player.transform.position = swimmers[2].transform.position + Vector3.back * 5f;
        Hint.EnableHintArrow();
        Host.Step();
        AssertPointsAt(swimmers[target]);
    }

    [Fact]
    public void OtherQuestsAlsoPointAtASpawnedClone()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Variables.areaID = 9;
        Variables.selectedChallengeID = 3;
        foreach (GameObject swimmer in Tagged("Human")) Object.Destroy(swimmer);
        // One step lets the destroyed swimmers go before the clone is made, so the Male clone at
        // (5, 110, 5) is the only candidate left.
        Host.Step();
        GameObject clone = (GameObject)Object.Instantiate(Resources.Load("Creatures/Male"), new Vector3(5f, 110f, 5f), Quaternion.identity);
        Hint.EnableHintArrow();
        Host.Step();
        AssertPointsAt(clone);
    }
}
