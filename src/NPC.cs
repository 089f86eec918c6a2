using UnityEngine;

/// <summary>
/// What allies and enemies share: their components, the player, and plain steering with the
/// Transform.
/// </summary>
public class NPC : MonoBehaviour
{
    protected GameObject NPCObject;
    protected Transform NPCTransform;
    protected Rigidbody NPCRigidbody;
    protected NPCAnimation NPCAnim;
    protected GameObject playerObject;
    protected Transform playerTransform;
    protected float speed;
    private float wanderTurn;

    public void initializeComponents()
    {
        initializeBoatsComponents();
        NPCAnim = new NPCAnimation(GetComponent<Animator>());
    }

    /// <summary>
    /// Boats, fish and dolphins: no NPCAnim.
    /// </summary>
    public void initializeBoatsComponents()
    {
        NPCObject = gameObject;
        NPCTransform = transform;
        NPCRigidbody = GetComponent<Rigidbody>();
    }

    public void getPlayer()
    {
        playerObject = GameObject.FindWithTag("Player");
        playerTransform = playerObject.transform;
    }

    /// <summary>
    /// Wanders at half speed. About every 3 s it picks a new turn rate of up to 45 degrees a second.
    /// </summary>
    public void navigate()
    {
        if (Random.Range(0, 150) == 0)
            wanderTurn = Random.Range(-45, 46);
        NPCTransform.Rotate(0, wanderTurn * Time.deltaTime, 0);
        swim(speed * 0.5f);
    }

    /// <summary>
    /// Turns toward direction by turnRate of the gap a second, then swims on.
    /// </summary>
    protected void steer(Vector3 direction, float turnRate, float swimSpeed)
    {
        NPCTransform.rotation = Quaternion.Slerp(NPCTransform.rotation, Quaternion.LookRotation(direction), turnRate * Time.deltaTime);
        swim(swimSpeed);
    }

    protected void swim(float swimSpeed)
    {
        NPCTransform.position += NPCTransform.forward * swimSpeed * Time.deltaTime;
        if (NPCAnim != null && !NPCAnim.currentAnimationEquals("IsLocomotion"))
            NPCAnim.locomotionAnimation();
    }
}
