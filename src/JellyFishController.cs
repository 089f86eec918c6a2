/*
 * Drives a jellyfish enemy that runs verticalNavigation every frame while the player's detection
 * sphere overlaps it. Its animator is on only during that time. When the player touches it, it
 * delivers an attack with damage 3 and pushes the player with a force of 50.
 */
using UnityEngine;

public class JellyFishController : NPCEnemy {
    public bool isActive;
    EnemyBO jellyFish;
    void Awake () {
        initializeComponents ();
        float ascendFactor=0.25f;
        float swimSpeedFactor=0.02f;
        setParameters (ascendFactor, swimSpeedFactor);
        int hitDamage = 3;
        float attackRange = 4f;
        setAttackAttributes(hitDamage,attackRange);
        jellyFish=new EnemyBO("JellyFish");
        jellyFish.enemyPosition = NPCTransform.position;
        jellyFish.enemyRotation = NPCTransform.rotation;
      
    }
    
    void Start() {
        getPlayer ();
    }
    
    void Update () {
        if (isActive) {
            verticalNavigation ();
        }
    }
    
    void OnCollisionEnter(Collision obj) {
        if (obj.gameObject.CompareTag ("Player")) {
            deliverAttack();
            int hitForce=50;
            // The push goes opposite the jellyfish's facing, whatever side the player touched.
            playerObject.GetComponent<Rigidbody>().AddForce(-NPCTransform.forward*hitForce);
        }
    }
    
    void OnTriggerEnter(Collider obj) {
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            isActive = true;
            NPCAnim.turnOnAnimator();
        }
    }
    
    void OnTriggerExit(Collider obj) {
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            isActive = false;
            NPCAnim.turnOffAnimator();
        }
    }
}
