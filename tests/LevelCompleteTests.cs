/*
 * Checks the end-of-mission path: with one target left in level 0 (currentMissionCount set to 1),
 * eating a single swimmer must open the level-complete panel, switch the game state, raise the
 * first episode's open-level count to 2 and freeze time.
 */
using UnityEngine;
using Xunit;

public class LevelCompleteTests : GameTest
{
    [Fact]
    public void EatingTheLastSwimmerOpensTheLevelCompletePanelAndUnlocksTheNextLevel()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Variables.currentMissionCount = 1;
        GameObject swimmer = Tagged("Human")[0];
        swimmer.transform.position = Player.transform.position + Player.transform.forward * 3f;
        Touch(swimmer, PlayerBody);
        Hud.OnAttackDown();
        Host.Step(2);

        Assert.NotNull(GameObject.FindWithTag("LevelComplete"));
        Assert.Equal(GameManager.GameState.LEVELCOMPLETE, GameManager.Instance.GetCurrentGameState());
        Assert.Equal(2, UserPrefs.unlockLevelsArrays[0]);
        Assert.Equal(0f, Time.timeScale);
    }
}
