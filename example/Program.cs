/*
 * Drives the gameplay scene with no player: it registers the builders, chooses career level 0,
 * loads the scene and steps it. Each frame it steers toward the nearest live swimmer and hands it
 * the trigger contacts the physics would raise. It stops when a LevelComplete-tagged panel appears
 * or after 5000 frames. It prints progress and returns 0 on completion, 1 otherwise.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays career level 0 as a player would: closes the mission intro, steers the joystick toward the nearest
/// swimmer, sends the contacts that the physics would raise and holds the HUD's attack button, until the
/// level-complete panel opens.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Builders.Register();
        UserPrefs.currentLevel = 0;
        Variables.currentModeType = Variables.ModeType.CAREERMODE;
        Constants.currentLevelType = Constants.LevelType.HUMAN_KILLING;
        // With the default episode 1 and level 0, this reads totalFoodPerLevel[0, 0] = 3, so three
        // swimmers are placed.
        Variables.currentMissionCount = Constants.totalFoodPerLevel[UserPrefs.currentEpisode - 1, UserPrefs.currentLevel];
        Host.LoadScene(Builders.Gameplay);
        Host.Step();

        GameObject player = GameObject.FindWithTag("Player");
        EventHandler hud = GameObject.FindWithTag("Hud").GetComponent<EventHandler>();
        EasyMobileJoystick joystick = GameObject.FindWithTag("Joystick").GetComponent<EasyMobileJoystick>();
        Console.WriteLine("Level " + (UserPrefs.currentLevel + 1) + ": " + hud.levelDescription.text + " (targets: " + hud.killCount.text + ")");
        GameObject.FindWithTag("LevelStart").GetComponent<MissionTypeWriterController>().OnBtnCancel();
        // The attack button is pressed once here and never released.
        hud.OnAttackDown();

        string kills = hud.killCount.text;
        for (int frame = 0; frame < 5000 && GameObject.FindWithTag("LevelComplete") == null; frame++)
        {
            // Only swimmers with an enabled BoxCollider count, and the nearest by straight-line
            // distance is chosen, or null once none remain.
            GameObject target = GameObject.FindGameObjectsWithTag("Human").Where(h => h.GetComponent<BoxCollider>().enabled)
                .OrderBy(h => Vector3.Distance(h.transform.position, player.transform.position)).FirstOrDefault();
            if (target != null)
                joystick.position = new Vector2(Steer(player.transform, target.transform.position), 1f);
            // Within 40, the detection sphere's radius, the swimmer gets the sphere's contact;
            // within 6 it also gets the body collider's.
            if (target != null && Vector3.Distance(target.transform.position, player.transform.position) < 40f)
                Contact(target, player.transform.FindChild("PlayerDetectionSphere").GetComponent<Collider>());
            if (target != null && Vector3.Distance(target.transform.position, player.transform.position) < 6f)
                Contact(target, player.GetComponent<Collider>());
            Host.Step();
            if (hud.killCount.text != kills)
            {
                kills = hud.killCount.text;
                Console.WriteLine(string.Format("t={0:F1}s swimmer eaten, left: {1}, health {2:P0}, state {3}",
                    Time.time, kills, hud.playerHealthBar.fillAmount, GameManager.Instance.GetCurrentGameState()));
            }
        }
        Host.Step();
        GameObject panel = GameObject.FindWithTag("LevelComplete");
        if (panel == null)
        {
            Console.WriteLine("The level did not complete.");
            return 1;
        }
        Console.WriteLine("Panel open: " + panel.name + ", state " + GameManager.Instance.GetCurrentGameState()
            + ", levels open: " + UserPrefs.unlockLevelsArrays[0] + ", time scale " + Time.timeScale);
        return 0;
    }

    // The joystick's x that turns the player toward a point.
    static float Steer(Transform player, Vector3 point)
    {
        // Atan2(x, z) in player space is the target's bearing from straight ahead. A target 10°
        // right gives 0.5, 10° left gives -0.5, and 30° or directly behind clamps to 1.
        Vector3 local = player.InverseTransformDirection(point - player.position);
        return Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / 20f, -1f, 1f);
    }

    // The physics' trigger contact, sent once per pair as Unity raises OnTriggerEnter.
    static readonly System.Collections.Generic.HashSet<string> touched = new System.Collections.Generic.HashSet<string>();
    static void Contact(GameObject creature, Collider other)
    {
        // The key joins the creature's hash with the collider's name. HashSet.Add returns false
        // for a repeat, so the message is skipped.
        if (touched.Add(creature.GetHashCode() + other.name))
            creature.SendMessage("OnTriggerEnter", other);
    }
}
