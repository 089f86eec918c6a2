using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, saved settings and game values, then builds its scenes with the
/// example's builders, as the host would.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Debug.quiet = true;
        Builders.Register();
        Host.Reset();
        PlayerPrefs.DeleteAll();
        UserPrefs.Load();
        Variables.Reset();
        Variables.currentModeType = Variables.ModeType.CAREERMODE;
        Variables.neverRateUs = false;
        Variables.isLevelSkippedFromGameplay = false;
        Variables.areaID = 0;
        Variables.selectedChallengeID = 0;
        AdService.Calls.Clear();
        AnalyticsService.Calls.Clear();
    }

    // Loads the gameplay scene for a career level, with its mission as the level menu sets it.
    protected static void PlayLevel(int level, Constants.LevelType type)
    {
        UserPrefs.currentLevel = level;
        Constants.currentLevelType = type;
        Variables.currentMissionCount = Constants.totalFoodPerLevel[UserPrefs.currentEpisode - 1, level];
        Host.LoadScene(Builders.Gameplay);
        Host.Step();
    }

    protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
    protected static EventHandler Hud { get { return GameObject.FindWithTag("Hud").GetComponent<EventHandler>(); } }
    protected static EasyMobileJoystick Joystick { get { return Object.FindObjectOfType<EasyMobileJoystick>(); } }
    protected static Collider PlayerBody { get { return Player.GetComponent<CharacterController>(); } }
    protected static Collider DetectionSphere { get { return Player.transform.FindChild("PlayerDetectionSphere").GetComponent<Collider>(); } }

    // Puts a creature from the builders into the scene, at a point relative to the player.
    protected static GameObject Spawn(GameObject creature, Vector3 offset)
    {
        return Builders.Place(creature, Player.transform.position + offset);
    }

    // The contact Unity's physics would raise between a creature and a part of the player.
    protected static void Touch(GameObject creature, Collider other) { creature.SendMessage("OnTriggerEnter", other); }

    protected static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
}
