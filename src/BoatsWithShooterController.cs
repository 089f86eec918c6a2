/*
 * Runs a boat that calls navigateBoats while the player's detection sphere overlaps it, and that
 * takes damage when the player collides with it. Each hit plays an effect, a vibration, a sound
 * and a shake, and lowers a counter that starts at 2. The hit that brings the counter to 0 sets
 * the boat on fire through destroyBoat. Nothing here throws a passenger or changes the mission
 * tally.
 */
using UnityEngine;

public class BoatsWithShooterController : NPCAlly {
    public bool isActive;
    Transform human;
    Transform boat;
    Transform BoatParent;
    int count;

    int boatHits;
    GameObject boatHitEffect;
    bool boatDestroyed;
    ShakeObject shakeObject;

    void Awake () {
        initializeBoatsComponents();
        shakeObject = GetComponent<ShakeObject> ();
        boatDestroyed = false;
        float detectionRange = 5f; 
        float attackRange = 5f;
        float navigationRange = 2f;
        float deathSpeedFactor = 25f; 
        setParameters (detectionRange, attackRange, attackRange, navigationRange, deathSpeedFactor);
        turnAngle.Set (0, 2, 0);
        boatHits = 2;
    }

    void Start() {
        getPlayer ();
        boatHitEffect = (GameObject)Resources.Load("Effects/BoatHitEffect");
    }
    
    void FixedUpdate () {
        if (isActive) {
            navigateBoats();
        }
    }
    
    void OnTriggerEnter(Collider obj) {
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            isActive = true;
        }
    }

    void OnTriggerExit(Collider obj) {
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            isActive = false;
        }
    }


    void OnCollisionEnter(Collision collision) {
        if(collision.gameObject.tag.Equals("Player")){
      
            Instantiate(Resources.Load("Effects/BoatHitEffect"), NPCTransform.position, NPCTransform.rotation);
            Handheld.Vibrate();
            SoundManager.Instance.playNonLivingSound(0);
            shakeObject.shakeObject ();
            // The first hit leaves 1, and the second leaves 0 and lights the fire. Later hits take
            // the counter below zero, so the fire is added only once.
            boatHits--;
            if(boatHits==0)
                destroyBoat();

        }
    }

    public void destroyBoat()
    {
        GameObject fire = Instantiate(Resources.Load("Effects/Fire"), transform.position, Quaternion.identity) as GameObject;
        fire.transform.parent = this.transform;
        boatHits = 0;

    }
}
