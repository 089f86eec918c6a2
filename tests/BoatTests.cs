/*
 * Runs the boat scenarios with the HUD's grab and attack calls and with OnTrigger/OnCollision
 * messages, advances the clock with Host.Run and Host.Step, and checks the results. The checks
 * cover whether the woman is still a child of the boat, the mission count, the fire child and the
 * tutorial panel. Each test starts its level with PlayLevel before it touches any object. The mode
 * is set before PlayLevel and the mission count after it, the order each test keeps.
 */
using UnityEngine;
using Xunit;

public class BoatTests : GameTest
{
    [Fact]
    public void ThirdBiteThrowsTheWomanWhoSwimsSinksTheBoatAndCountsDownOnTheTutorialLevel()
    {
        PlayLevel(9, Constants.LevelType.BOAT_DESTRUCTION);
        Variables.currentMissionCount = 2;
        GameObject boat = Tagged("boat")[0];
        Transform woman = boat.transform.FindChild("Woman"), hull = boat.transform.FindChild("boat");
        // The detection sphere touches first and then the body; after that the test expects the
        // boat-attack tutorial panel to be shown and the tutorial to be marked finished.
        Touch(boat, DetectionSphere);
        Touch(boat, PlayerBody);
        GameObject panel = TutorialManager.Instance.GetPanel(TutorialManager.TutorialType.BoatAttackTutorial);
        Assert.True(panel.activeSelf);
        Assert.True(UserPrefs.isTutorialFinished);
        // Each pass puts the boat 4 up and 3 ahead of the player, grabs, and lets 1.1 s pass. The
        // woman must still belong to the boat at the start of every pass, so the first two bites
        // keep her aboard and only the third throws her.
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(boat.transform, woman.parent);
            boat.transform.position = Player.transform.position + new Vector3(0f, 4f, 3f);
            Hud.OnGrabClick();
            Host.Run(1.1f);
        }
        Assert.Null(woman.parent);
        // Throwing the woman counts the boat once, taking the mission count from 2 to 1.
        Assert.Equal(1, Variables.currentMissionCount);
        // After 12 more seconds the tutorial panel is hidden, the woman has a HumanController, and
        // the boat and its hull are both expected to be destroyed; Assert.False tests them through
        // their bool conversion.
        Host.Run(12);
        Assert.False(panel.activeSelf);
        Assert.NotNull(woman.GetComponent<HumanController>());
        Assert.False(boat);
        Assert.False(hull);
        Touch(woman.gameObject, PlayerBody);
        // The woman is placed 3 units along the player's forward before the attack, and one step
        // later the camera's SmoothFollow must be following her.
        woman.position = Player.transform.position + Player.transform.forward * 3f;
        Hud.OnAttackDown();
        Host.Step();
        Assert.Equal(woman, Camera.main.GetComponent<SmoothFollow>().target);
    }

    [Fact]
    public void JumpOntoTheBoatSetsItOnFireAndThrowsTheWomanFourSecondsLaterWhoSwimsOnlyAt112()
    {
        PlayLevel(1, Constants.LevelType.KILLING);
        // Spawned 10 up and 3 ahead, which keeps the boat above the player for the jump contacts.
        GameObject boat = Spawn(Builders.Boat(), new Vector3(0f, 10f, 3f));
        Transform woman = boat.transform.FindChild("Woman");
        Touch(boat, DetectionSphere);
        Host.Step();
        // One Collision from the player's body is reused for every contact message.
        Collision contact = new Collision(PlayerBody);
        boat.SendMessage("OnCollisionStay", contact);
        // A contact without Jump leaves the boat with 3 children. With Jump set, the next two
        // contacts add exactly one child, the Fire clone found below.
        Assert.Equal(3, boat.transform.childCount);
        Player.GetComponent<RotatePlayerUpDown>().Jump = true;
        boat.SendMessage("OnCollisionStay", contact);
        boat.SendMessage("OnCollisionStay", contact);
        Assert.Equal(4, boat.transform.childCount);
        Transform fire = boat.transform.FindChild("Fire(Clone)");
        // The woman is still aboard at 3.9 s and gone by 4.1 s, which brackets the four-second
        // delay; by then the fire object is also deactivated.
        Host.Run(3.9f);
        Assert.Equal(boat.transform, woman.parent);
        Host.Run(0.2f);
        Assert.Null(woman.parent);
        Assert.False(fire.gameObject.activeSelf);
        Touch(boat, DetectionSphere);
        // Steps while the woman is above height 112, with 200 steps as a bound so a woman who
        // never sinks fails the test instead of looping forever. She must have no HumanController
        // until she reaches 112 and an active one after.
        for (int i = 0; i < 200 && woman.position.y > 112f; i++)
        {
            Assert.Null(woman.GetComponent<HumanController>());
            Host.Step();
        }
        Assert.NotNull(woman.GetComponent<HumanController>());
        Assert.True(woman.GetComponent<HumanController>().isActive);
    }

    [Fact]
    public void FreeModeCountsABoatOnceWhenABiteThrowsTheWomanBeforeTheJumpsDelayedHit()
    {
        Variables.currentModeType = Variables.ModeType.FREEMODE;
        PlayLevel(1, Constants.LevelType.KILLING);
        Variables.currentMissionCount = 0;
        GameObject boat = Spawn(Builders.Boat(), new Vector3(0f, 4f, 3f));
        Touch(boat, DetectionSphere);
        Host.Step();
        // The jump contact starts the delayed hit. The grab within the next second then throws the
        // woman and counts the boat, so the count becomes 1. Running 4 s more, past the jump's
        // delay, must leave it at 1, not 2.
        Player.GetComponent<RotatePlayerUpDown>().Jump = true;
        boat.SendMessage("OnCollisionStay", new Collision(PlayerBody));
        boat.transform.position = Player.transform.position + new Vector3(0f, 4f, 3f);
        Hud.OnGrabClick();
        Host.Run(1f);
        Assert.Equal(1, Variables.currentMissionCount);
        Host.Run(4f);
        Assert.Equal(1, Variables.currentMissionCount);
    }

    [Fact]
    public void ShooterBoatShakesOnEachContactAndCatchesFireOnlyOnTheSecond()
    {
        PlayLevel(1, Constants.LevelType.KILLING);
        GameObject boat = Spawn(Builders.ShooterBoat(), new Vector3(0f, 0f, 5f));
        Vector3 at = boat.transform.position;
        // Each contact must move the boat within one step and bring it back within 0.001 of its
        // start after 1 s. The child count stays 0 after the first contact and is 1 after the
        // second and third, so the third contact adds no second fire.
        for (int i = 1; i <= 3; i++)
        {
            boat.SendMessage("OnCollisionEnter", new Collision(PlayerBody));
            Host.Step();
            Assert.True(Vector3.Distance(at, boat.transform.position) > 0f);
            Host.Run(1);
            Assert.True(Vector3.Distance(at, boat.transform.position) < 0.001f);
            Assert.Equal(i >= 2 ? 1 : 0, boat.transform.childCount);
        }
    }
}
