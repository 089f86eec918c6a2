using UnityEngine;

/// <summary>
/// Base of the creatures and boats the player hunts: wander, flee, follow waypoints, cruise.
/// </summary>
public class NPCAlly : NPC
{
    public Transform[] wayPoints;
    protected int wayPointIndex;
    protected Vector3 turnAngle;

    /// <summary>
    /// Only the speed steers; the ranges, ascend and death factors are not needed.
    /// </summary>
    public void setParameters(float detectionRange, float attackRange, float speed, float ascendFactor, float deathSpeedFactor)
    {
        this.speed = speed;
    }

    /// <summary>
    /// Turns away from the player on the horizontal and flees at full speed.
    /// </summary>
    public void escapePlayer()
    {
        Vector3 away = NPCTransform.position - playerTransform.position;
        away.y = 0;
        steer(away, 2f, speed);
    }

    /// <summary>
    /// A sharp quarter turn to a random side; escapePlayer then turns back away.
    /// </summary>
    public void turn()
    {
        NPCTransform.Rotate(0, Random.Range(0, 2) * 180 - 90, 0);
    }

    /// <summary>
    /// Heads for the current waypoint at half speed and takes the next one within 1 unit.
    /// </summary>
    public void navigateThroughWayPoints()
    {
        NPCTransform.LookAt(wayPoints[wayPointIndex]);
        swim(speed * 0.5f);
        if (Vector3.Distance(NPCTransform.position, wayPoints[wayPointIndex].position) < 1f)
            wayPointIndex++;
    }

    public void navigateThroughWayPointsHuman()
    {
        navigateThroughWayPoints();
    }

    /// <summary>
    /// Cruises forward, turning by turnAngle degrees a second.
    /// </summary>
    public void navigateBoats()
    {
        NPCTransform.Rotate(turnAngle * Time.deltaTime);
        swim(speed);
    }

    public void navigate_Tropical()
    {
        navigate();
    }

    public void escapeTropical()
    {
        escapePlayer();
    }
}
