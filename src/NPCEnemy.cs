using UnityEngine;

/// <summary>
/// Base of the creatures that hurt the player: chase, bob, strike, and take bites.
/// </summary>
public class NPCEnemy : NPC
{
    protected PlayerHealth npcHealth;
    protected EventHandler eventHandler;
    protected float attackTimeStamp;
    protected float attackDuration;
    private float turnSpeed;
    private int damage;
    private float attackRange;

    /// <summary>
    /// A shark's speed and turn speed. A jellyfish passes its ascend and swim factors here, which
    /// verticalNavigation reads as such.
    /// </summary>
    public void setParameters(float speed, float turnSpeed)
    {
        this.speed = speed;
        this.turnSpeed = turnSpeed;
    }

    /// <summary>
    /// One strike every 2 s at most.
    /// </summary>
    public void setAttackAttributes(int damage, float attackRange)
    {
        this.damage = damage;
        this.attackRange = attackRange;
        attackDuration = 2f;
    }

    public void setHealth(int health)
    {
        npcHealth = new PlayerHealth(health);
    }

    public void chasePlayer()
    {
        steer(playerTransform.position - NPCTransform.position, turnSpeed, speed);
    }

    /// <summary>
    /// Bobs up and down and drifts forward; the factors are per 50 Hz step.
    /// </summary>
    public void verticalNavigation()
    {
        float step = 50f * Time.deltaTime;
        NPCTransform.Translate(0, speed * Mathf.Cos(Time.time) * step, turnSpeed * step);
    }

    public void deliverAttack()
    {
        if (Vector3.Distance(playerTransform.position, NPCTransform.position) <= attackRange)
        {
            playerObject.GetComponent<Player>().GetHit(damage);
            NPCAnim.attackAnimation();
        }
    }

    /// <summary>
    /// Without health (a jellyfish) a bite does nothing. At death the body goes 2 s later.
    /// </summary>
    public virtual void getHit(int damage)
    {
        if (npcHealth == null || npcHealth.getDeathStatus())
            return;
        npcHealth.reduceHealth(damage);
        if (npcHealth.getDeathStatus())
        {
            NPCAnim.deathAnimation();
            Destroy(NPCObject, 2f);
        }
    }
}
