/*
 * Drives the player through the joystick and attack button and checks movement, height limits,
 * bite reach, eating prey, health changes and the follow camera. Each test starts level 0, sets
 * the joystick position or presses attack on the HUD, may spawn built enemies or prey near the
 * start and force trigger contacts with Touch, then runs the host for set times. Expected
 * distances, angles and health-bar fills are exact traces of the tuning, so they change when
 * speed, coast time, bite radius or damage values change.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    static Vector3 At { get { return Player.transform.position; } }
    static SmoothFollow Follow { get { return Camera.main.GetComponent<SmoothFollow>(); } }

    /// <summary>
    /// Sets the joystick position directly; the player reads it on each step.
    /// </summary>
    static void Stick(float x, float y) { Joystick.position = new Vector2(x, y); }

    [Fact]
    public void JoystickSwimsForwardCoastsTurnsAndBacksUp()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // Trace: full forward for 1 s reaches z 15; release coasts a further 4.5 to 19.5. Full
        // right turns to a yaw of 90, then full back moves 7.5 the other way along x.
        Stick(0f, 1f);
        Host.Run(1f);
        Assert.Equal(15f, At.z, 1);
        Stick(0f, 0f);
        Host.Run(1f);
        Assert.Equal(19.5f, At.z, 1);
        Stick(1f, 0f);
        Host.Run(1f);
        Assert.Equal(90f, Player.transform.eulerAngles.y, 0);
        Stick(0f, -1f);
        Host.Run(1f);
        Assert.Equal(-7.5f, At.x, 1);
    }

    /// <summary>
    /// After one forward step, y 0.05 still coasts 4.5 in 1 s, as a full release does; y 0.12 moves
    /// nothing; y 0.2 swims 3.
    /// </summary>
    [Theory]
    [InlineData(0.05f, 4.5f)]
    [InlineData(0.12f, 0f)]
    [InlineData(0.2f, 3f)]
    public void StickInTheDeadZoneCoastsAndTheBandUpTo015HoldsStill(float y, float distance)
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Stick(0f, 1f);
        Host.Step();
        float z = At.z;
        Stick(0.05f, y);
        Host.Run(1f);
        Assert.Equal(distance, At.z - z, 1);
    }

    /// <summary>
    /// Swimming up from 300 must clamp the height to 240 in one step, and swimming down from -10
    /// clamps it to -2.
    /// </summary>
    [Theory]
    [InlineData(1f, 300f, 240f)]
    [InlineData(-1f, -10f, -2f)]
    public void SwimmingKeepsTheHeightWithinMinus2And240(float y, float height, float kept)
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Player.transform.position = new Vector3(0f, height, 0f);
        Stick(0f, y);
        Host.Step();
        Assert.Equal(kept, At.y);
    }

    [Fact]
    public void CoastingEnds4sAfterRelease()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Stick(0f, 1f);
        Host.Step();
        Stick(0f, 0f);
        float z = At.z;
        // After one step of full forward the coast runs for 4 s; 6 s of running lands 17.9 to 18.3
        // further on, so no drift remains after it ends.
        Host.Run(6f);
        Assert.InRange(At.z - z, 17.9f, 18.3f);
    }

    [Fact]
    public void HeldAttackBitesTheSharkAndBoatInReachAndTheCameraFollowsThenReturns()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // Shark 3 ahead in bite reach; the boat touches the detection sphere so it starts moving
        // and is kept 5 ahead.
        GameObject shark = Spawn(Builders.Shark("Shark"), new Vector3(0f, 0f, 3f));
        GameObject boat = Spawn(Builders.Boat(), Vector3.zero);
        Touch(boat, DetectionSphere);
        Hud.OnAttackDown();
        for (int i = 0; i < 3; i++)
        {
            // The woken boat cruises off; the player keeps up with it.
            boat.transform.position = At + new Vector3(0f, 0f, 5f);
            Host.Run(1f);
        }
        Hud.OnAttackUp();
        // Held for 3 s the attack brings the enemy bar from 1 to 15/30; the boat's tag is cleared
        // and the camera must sit within 1 unit of the shark.
        Assert.Equal(15f / 30f, Hud.enemyHealthBar.fillAmount, 3);
        Assert.Equal("Untagged", boat.tag);
        Assert.InRange(Vector3.Distance(Follow.target.position, shark.transform.position), 0f, 1f);
        // Lifting the shark 50 up takes it out of reach, after which the camera must go back to
        // EmptyBody2 within 3 s.
        shark.transform.position += Vector3.up * 50f;
        Host.Run(3f);
        Assert.Equal("EmptyBody2", Follow.target.name);
    }

    /// <summary>
    /// The bite sphere has radius 4.5 around a point 3 ahead: 7.4 ahead is 4.4 from that point and
    /// is hit (bar 25/30); -1.6 ahead is 4.6 away and missed (bar stays 1).
    /// </summary>
    [Theory]
    [InlineData(7.4f, 25f / 30f)]
    [InlineData(-1.6f, 1f)]
    public void BiteReachesA4Point5SphereCentred3Ahead(float ahead, float fill)
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Spawn(Builders.Shark("Shark"), new Vector3(0f, 0f, ahead));
        Hud.OnAttackDown();
        Host.Step();
        Assert.Equal(fill, Hud.enemyHealthBar.fillAmount, 3);
    }

    [Fact]
    public void AttackInASwimmersAreaEatsItAndTheCameraFollowsThenReturns()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        GameObject swimmer = Tagged("Human")[0];
        swimmer.transform.position = At + new Vector3(0f, 0f, 3f);
        Touch(swimmer, PlayerBody);
        Hud.OnAttackDown();
        Host.Step();
        // Eating moves the swimmer under the mouth transform, sets the kill label to "2" and
        // points the camera at it until it returns after 2.1 s.
        Assert.Equal("Mouth", swimmer.transform.parent.name);
        Assert.Equal("2", Hud.killCount.text);
        Assert.Same(swimmer.transform, Follow.target);
        Host.Run(2.1f);
        Assert.Equal("EmptyBody2", Follow.target.name);
    }

    [Fact]
    public void GrabEatsArmyMenButOnlyTheFirstSwimmerInReach()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // The army man and both swimmers sit 3 ahead in reach; only the touched swimmer and the
        // army man may end up in the mouth.
        GameObject army = Spawn(Builders.ArmyMan(), new Vector3(1f, 0f, 3f));
        GameObject first = Spawn(Builders.Swimmer("Male"), new Vector3(0f, 0f, 3f));
        GameObject second = Spawn(Builders.Swimmer("Female"), new Vector3(-1f, 0f, 3f));
        Host.Step();
        Touch(first, PlayerBody);
        Hud.OnAttackDown();
        Host.Step();
        Assert.Equal("Mouth", army.transform.parent.name);
        Assert.Equal("Mouth", first.transform.parent.name);
        Assert.Null(second.transform.parent);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EatingAFishOrDolphinRefillsTheHealthBarBy02(bool dolphin)
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        // Starting at 0.5 the bar must read 0.7 after touching either prey, the health panel must
        // be fully visible, and the prey must be gone within 3 s.
        Hud.playerHealthBar.fillAmount = 0.5f;
        GameObject prey = Spawn(dolphin ? Builders.Dolphin() : Builders.TropicalFish(), new Vector3(0f, 0f, 3f));
        Host.Step();
        Touch(prey, PlayerBody);
        Assert.Equal(0.7f, Hud.playerHealthBar.fillAmount, 3);
        Assert.Equal(1f, Hud.playerHealthPanel.alpha);
        Host.Run(3f);
        Assert.True(prey == null);
    }

    [Fact]
    public void SharkStrikesTake007UntilThePlayerDiesAndTheFailPanelOpens2sLater()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Touch(Spawn(Builders.Shark("Shark"), new Vector3(0f, 0f, 3f)), DetectionSphere);
        Host.Run(2.1f);
        // One shark strike in 2.1 s leaves 0.93; setting the bar to 0.07 makes the next strike
        // fatal.
        Assert.Equal(0.93f, Hud.playerHealthBar.fillAmount, 3);
        Hud.playerHealthBar.fillAmount = 0.07f;
        Host.Run(2f);
        Assert.True(Variables.isDead);
        // The fail panel must not appear 1.8 s after death but must by 2.1 s.
        Host.Run(1.8f);
        Assert.Null(GameObject.FindWithTag("LevelFail"));
        Host.Run(0.3f);
        Assert.NotNull(GameObject.FindWithTag("LevelFail"));
    }
}
