/*
 * Checks creature movement, death counting, respawning and a few small scripts. Speeds are read as
 * the distance moved in one host step, fed by OnTrigger/OnCollision messages from the player's
 * detection sphere and body. The escape-speed test expects speed times 0.02 per step, so a stride
 * of 0.1 is a speed of 5. Mission counts, respawns at the spawn spot in free mode, wound textures,
 * tutorial progress and level completion are read from Variables, tagged objects and components
 * after the clock is advanced.
 */
using UnityEngine;
using Xunit;

public class CreatureTests : GameTest
{
    /// <summary>
    /// Takes the position, runs exactly one Host.Step and returns the distance moved. Zero means
    /// the creature stood still for that step, and any other value is its speed times the step
    /// length.
    /// </summary>
    static float Stride(GameObject g)
    {
        Vector3 p = g.transform.position;
        Host.Step();
        return Vector3.Distance(p, g.transform.position);
    }

    /// <summary>
    /// The counterpart of Touch: it ends a trigger contact by sending OnTriggerExit with the same
    /// collider.
    /// </summary>
    static void Leave(GameObject g, Collider c) { g.SendMessage("OnTriggerExit", c); }

    [Fact]
    public void SharkWakesChasesTakesTheNearestSlotStrikesAndDiesToBitesCompletingTheLevel()
    {
        PlayLevel(1, Constants.LevelType.ANIMAL_KILLING);
        Variables.currentMissionCount = 1;
        GameObject shark = Tagged("Enemy")[0];
        // 90 units ahead along z, inside the 80 to 110 band described below.
        shark.transform.position = Player.transform.position + new Vector3(0f, 0f, 90f);
        // Before the detection sphere touches it, the shark does not move at all.
        Assert.Equal(0f, Stride(shark));
        Touch(shark, DetectionSphere);
        // Between 80 and 110 units away an awake shark only wanders, at half its speed.
        Assert.Equal(0.02f, Stride(shark), 3);
        // At height 110 near the player and given 20 s, the shark must end within 1 unit of the
        // player's AttackPosition2 child. The player's health bar below full shows that it struck.
        shark.transform.position = new Vector3(15f, 110f, 2f);
        Host.Run(20);
        Assert.True(Vector3.Distance(shark.transform.position, Player.transform.FindChild("AttackPosition2").position) < 1f);
        Assert.True(Hud.playerHealthBar.fillAmount < 1f);
        Hud.OnAttackDown();
        Host.Run(1.5f);
        // After one attack and 1.5 s the enemy bar reads 20/30, a third of the bar gone. By 6 s
        // the shark is dead, the mission count has gone from 1 to 0 and a LevelComplete object
        // exists.
        Assert.Equal(20f / 30f, Hud.enemyHealthBar.fillAmount, 3);
        Host.Run(4.5f);
        Assert.Equal(0, Variables.currentMissionCount);
        Assert.NotNull(GameObject.FindWithTag("LevelComplete"));
    }

    /// <summary>
    /// Starting from a count of 3, a career animal level counts down to 2 and a career human level
    /// leaves 3. Free mode counts up to 4, and to 5 on the respawned shark's second death.
    /// </summary>
    [Theory]
    [InlineData(Variables.ModeType.CAREERMODE, Constants.LevelType.ANIMAL_KILLING, 2)]
    [InlineData(Variables.ModeType.CAREERMODE, Constants.LevelType.HUMAN_KILLING, 3)]
    [InlineData(Variables.ModeType.FREEMODE, Constants.LevelType.ANIMAL_KILLING, 4)]
    public void SharkDeathCountsOnceByModeAndLevelTypeAndRespawnsInFreeMode(Variables.ModeType mode, Constants.LevelType type, int count)
    {
        Variables.currentModeType = mode;
        PlayLevel(1, type);
        Variables.currentMissionCount = 3;
        Vector3 spot = new Vector3(0f, 110f, 5f);
        GameObject shark = Builders.Place(Builders.Shark("Shark"), spot);
        // In free mode a respawned shark, killed again, comes back to the same spot.
        for (int round = 0; round < 2 && shark; round++)
        {
            Host.Step();
            // Two hits of 30. The count must already have changed right after them, before the 11
            // s in which the dead shark is removed and, in free mode, a Shark(Clone) appears at
            // the spawn spot.
            for (int i = 0; i < 2; i++) shark.GetComponent<SharkController>().getHit(30);
            Assert.Equal(count + round, Variables.currentMissionCount);
            Host.Run(11);
            Assert.False(shark);
            shark = GameObject.Find("Shark(Clone)");
            Assert.Equal(mode == Variables.ModeType.FREEMODE, shark != null);
            if (shark) Assert.Equal(spot, shark.transform.position);
        }
    }

    [Fact]
    public void BossSharkWoundTexturesChangeAt13And6AndOnDeath()
    {
        PlayLevel(1, Constants.LevelType.ANIMAL_KILLING);
        GameObject boss = Spawn(Builders.Shark("BossShark"), new Vector3(0f, 0f, 5f));
        Host.Step();
        Material skin = boss.GetComponentInChildren<MeshRenderer>().material;
        SharkController shark = boss.GetComponent<SharkController>();
        string[] expected = { null, "Wound1", "Wound2", "Dead" };
        // Cumulative damage runs 16, 17, 24 and 30. The texture is read after each hit, so each
        // change is pinned to the hit that crosses a threshold, and the first hit crosses none.
        int[] hits = { 16, 1, 7, 6 };
        for (int i = 0; i < 4; i++)
        {
            shark.getHit(hits[i]);
            // A missing texture is compared as null, the state before the first wound.
            Assert.Equal(expected[i], skin.mainTexture ? skin.mainTexture.name : null);
        }
    }

    [Fact]
    public void JellyfishBobsWhilePlayerIsNearAndStingsAndPushesOnContact()
    {
        PlayLevel(1, Constants.LevelType.KILLING);
        GameObject jelly = Spawn(Builders.JellyFish(), new Vector3(0f, 0f, 3f));
        Assert.Equal(0f, Stride(jelly));
        Touch(jelly, DetectionSphere);
        // The jellyfish bobs only between the detection sphere's enter and exit, and is still
        // before and after.
        Assert.True(Stride(jelly) > 0f);
        Leave(jelly, DetectionSphere);
        Assert.Equal(0f, Stride(jelly));
        jelly.SendMessage("OnCollisionEnter", new Collision(PlayerBody));
        Host.Step();
        // One contact and one step take the player's health bar to 0.93, and the negative z
        // velocity pushes the player back from a jellyfish placed at +z.
        Assert.Equal(0.93f, Hud.playerHealthBar.fillAmount, 3);
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < 0f);
        Host.Run(3f);
        // Within 3 s the push has died away to under 0.01.
        Assert.True(Player.GetComponent<Rigidbody>().velocity.magnitude < 0.01f);
    }

    [Fact]
    public void SwimmerWandersFleesWhenTouchedAndIsEatenThroughTheTutorialToLevelComplete()
    {
        PlayLevel(0, Constants.LevelType.HUMAN_KILLING);
        Variables.currentMissionCount = 1;
        Variables.currentTutorial = 1;
        GameObject swimmer = Spawn(Builders.Swimmer("Male"), new Vector3(0f, 0f, 10f));
        Assert.Equal(0f, Stride(swimmer));
        Touch(swimmer, DetectionSphere);
        // A stride of 0.05 while wandering, doubling to 0.1 once the body has touched and the
        // swimmer flees; the same touch moves the tutorial from 1 to 2.
        Assert.Equal(0.05f, Stride(swimmer), 3);
        Touch(swimmer, PlayerBody);
        Assert.Equal(2, Variables.currentTutorial);
        Assert.Equal(0.1f, Stride(swimmer), 3);
        // Placed 3 units along the player's forward so the attack reaches it. Two steps later the
        // tutorial is at 3 and, with a mission count of 1, the level is complete.
        swimmer.transform.position = Player.transform.position + Player.transform.forward * 3f;
        Hud.OnAttackDown();
        Host.Step(2);
        Assert.Equal(3, Variables.currentTutorial);
        Assert.NotNull(GameObject.FindWithTag("LevelComplete"));
    }

    [Theory]
    [InlineData(2, 6f, false)]
    [InlineData(3, 6f, true)]
    public void SwimmerEscapeSpeedRisesWithLevelAndTurnsAwayAboveLevel2(int level, float speed, bool turns)
    {
        PlayLevel(level, Constants.LevelType.KILLING);
        GameObject swimmer = Spawn(Builders.Swimmer("Female"), new Vector3(0f, 0f, 10f));
        Touch(swimmer, DetectionSphere);
        Touch(swimmer, PlayerBody);
        Vector3 p = swimmer.transform.position;
        Host.Step();
        Vector3 move = swimmer.transform.position - p;
        // Both rows expect 6 times 0.02, which is 0.12 per step.
        Assert.Equal(speed * 0.02f, move.magnitude, 3);
        // Turning away means the step's sideways part is larger than its +z part. Only the level 3
        // row expects that.
        Assert.Equal(turns, Mathf.Abs(move.x) > move.z);
    }

    [Theory]
    [InlineData(Variables.ModeType.CAREERMODE, 3)]
    [InlineData(Variables.ModeType.FREEMODE, 4)]
    public void EatenSwimmerCountsOnlyInHumanCareerLevelsAndComesBackInFreeMode(Variables.ModeType mode, int count)
    {
        Variables.currentModeType = mode;
        PlayLevel(1, Constants.LevelType.ANIMAL_KILLING);
        // In this animal-killing level the career row keeps the count at 3 while free mode raises
        // it to 4. In free mode a Male(Clone) returns to the spawn spot after 11 s.
        Variables.currentMissionCount = 3;
        GameObject swimmer = Builders.Place(Builders.Swimmer("Male"), new Vector3(0f, 110f, 5f));
        Host.Step();
        swimmer.GetComponent<HumanController>().GetEaten(Player.transform.FindChild("Mouth"));
        Assert.Equal(count, Variables.currentMissionCount);
        Host.Run(11);
        GameObject back = GameObject.Find("Male(Clone)");
        Assert.Equal(mode == Variables.ModeType.FREEMODE, back != null);
        if (back) Assert.Equal(new Vector3(0f, 110f, 5f), back.transform.position);
    }

    [Fact]
    public void SwimmerOnARestrictedPathFollowsItsWaypointsThenIdles()
    {
        PlayLevel(1, Constants.LevelType.KILLING);
        Transform end = new GameObject("End").transform;
        end.position = Player.transform.position + new Vector3(0f, 0f, 8f);
        GameObject swimmer = Builders.Swimmer("Male");
        HumanController human = swimmer.GetComponent<HumanController>();
        human.isRestrictedPath = true;
        // The single waypoint lies 8 ahead of the player. Within 3 s the swimmer must be within 1
        // unit of it, with IsIdle set and a stride of zero.
        human.wayPoints = new[] { end };
        Spawn(swimmer, new Vector3(0f, 0f, 5f));
        Touch(swimmer, DetectionSphere);
        Host.Run(3);
        Assert.True(Vector3.Distance(swimmer.transform.position, end.position) < 1f);
        Assert.True(swimmer.GetComponent<Animator>().GetBool("IsIdle"));
        Assert.Equal(0f, Stride(swimmer));
    }

    [Fact]
    public void DolphinWandersFleesSixSecondsAfterContactAndIsEatenCompletingTheLevel()
    {
        PlayLevel(1, Constants.LevelType.DOLPHIN_EATING);
        Variables.currentMissionCount = 1;
        GameObject dolphin = Tagged("EatableDolphin")[0];
        Touch(dolphin, DetectionSphere);
        // A stride of 0.075 while wandering and 0.15 while fleeing.
        Assert.Equal(0.075f, Stride(dolphin), 3);
        Touch(dolphin, PlayerBody);
        Assert.Equal(0.15f, Stride(dolphin), 3);
        Leave(dolphin, PlayerBody);
        // The flee outlasts the contact. It is still 0.15 at 5.9 s after the exit and back to
        // 0.075 by 6.1 s.
        Host.Run(5.9f);
        Assert.Equal(0.15f, Stride(dolphin), 3);
        Host.Run(0.2f);
        Assert.Equal(0.075f, Stride(dolphin), 3);
        dolphin.transform.position = Player.transform.position + Player.transform.forward * 3f;
        // A body touch with the dolphin 3 units along the player's forward eats it, taking the
        // count from 1 to 0 and completing the level.
        Touch(dolphin, PlayerBody);
        Assert.Equal(0, Variables.currentMissionCount);
        Assert.NotNull(GameObject.FindWithTag("LevelComplete"));
    }

    [Theory]
    [InlineData("Dolphin", 0.15f)]
    [InlineData("TropicalFish", 0.15f)]
    [InlineData("Swimmer", 0.1f)]
    public void SecondTouchWithinSixSecondsCancelsThePendingSlowDown(string kind, float fleeStride)
    {
        PlayLevel(1, Constants.LevelType.KILLING);
        GameObject creature = Spawn(kind == "Dolphin" ? Builders.Dolphin() : kind == "TropicalFish" ? Builders.TropicalFish() : Builders.Swimmer("Male"), new Vector3(0f, 0f, 10f));
        Touch(creature, DetectionSphere);
        Touch(creature, PlayerBody);
        Leave(creature, PlayerBody);
        // The touches come at 0 s (exit) and 3 s (second touch). At 7 s a timer kept from the
        // first exit would already have fired at 6 s, so the expected flee stride shows that the
        // second touch cancelled it.
        Host.Run(3);
        Touch(creature, PlayerBody);
        Host.Run(4);
        Assert.Equal(fleeStride, Stride(creature), 3);
    }

    [Fact]
    public void FriendlyAnimalsFollowWaypointsThenIdleFleeWhenScarableAndAreEaten()
    {
        PlayLevel(1, Constants.LevelType.KILLING);
        Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
        a.position = Player.transform.position + new Vector3(5f, 0f, 8f);
        b.position = a.position + new Vector3(3f, 0f, 0f);
        // The walker gets waypoints a and b, 3 apart along x. The shy animal has none and
        // isScarable set.
        GameObject walker = Spawn(Builders.FriendlyAnimal(a, b), new Vector3(5f, 0f, 5f));
        GameObject shy = Builders.FriendlyAnimal();
        shy.GetComponent<FriendlyAnimalController>().isScarable = true;
        Spawn(shy, new Vector3(0f, 0f, 10f));
        Touch(walker, DetectionSphere);
        Touch(shy, DetectionSphere);
        // The scarable animal wanders at 0.03 per step and flees at 0.06 after the body touch.
        Assert.Equal(0.03f, Stride(shy), 3);
        Touch(shy, PlayerBody);
        Assert.Equal(0.06f, Stride(shy), 3);
        Host.Run(5);
        // Within 5 s the walker must reach within 1 unit of b, the last waypoint, and stand idle.
        Assert.True(Vector3.Distance(walker.transform.position, b.position) < 1f);
        Assert.True(walker.GetComponent<Animator>().GetBool("IsIdle"));
        Assert.Equal(0f, Stride(walker));
        shy.GetComponent<FriendlyAnimalController>().GetEaten(Player.transform);
        // One step after GetEaten the animal's object must be gone.
        Host.Step();
        Assert.False(shy);
    }

    [Fact]
    public void SmallScriptsShowFpsSpinTheMarkToggleTheAnimatorAndEaseTheAttackBody()
    {
        PlayLevel(1, Constants.LevelType.KILLING);
        UnityEngine.UI.Text fps = new GameObject("Fps").AddComponent<UnityEngine.UI.Text>();
        fps.gameObject.AddComponent<CSharpFPS>();
        Transform mark = new GameObject("Mark").AddComponent<ExclamationMarkController>().transform;
        Animator anim = new GameObject("Model").AddComponent<Animator>();
        GameObject mesh = new GameObject("Mesh");
        mesh.transform.parent = anim.transform;
        mesh.AddComponent<ComponentHandler>();
        AttackingPositionController slots = Player.GetComponent<AttackingPositionController>();
        Transform body = Player.transform.FindChild("EmptyBody2");
        slots.ChangeEmptyBody = true;
        Host.Step(20);
        // The FPS text stays empty through the first 20 steps. After 5 s more it shows 50 with two
        // decimals, one frame per 0.02 s step.
        Assert.Equal("", fps.text);
        Host.Run(5);
        Assert.Equal("FPS = 50.00", fps.text);
        // 20 steps plus 5 s is 5.4 s at 0.02 s per step, so 108 degrees means the mark spins 20
        // degrees per second about y.
        Assert.Equal(108f, mark.eulerAngles.y, 1);
        // With ChangeEmptyBody on, EmptyBody2 eases to (-0.5, 7.1, -4.2). With it off, it returns
        // to (0, 6, -8), each within 5 s.
        Assert.True(Vector3.Distance(body.localPosition, new Vector3(-0.5f, 7.1f, -4.2f)) < 0.01f);
        slots.ChangeEmptyBody = false;
        Host.Run(5);
        Assert.True(Vector3.Distance(body.localPosition, new Vector3(0f, 6f, -8f)) < 0.01f);
        // The ComponentHandler on the child mesh turns the parent's Animator off and on with the
        // mesh's visibility messages.
        mesh.SendMessage("OnBecameInvisible");
        Assert.False(anim.enabled);
        mesh.SendMessage("OnBecameVisible");
        Assert.True(anim.enabled);
    }
}
