/*
 * Moves a friendly animal whose animator and navigation run only while the player's detection
 * sphere overlaps it. Restricted-path animals follow their waypoints and then idle. The others
 * navigate, and after player contact a scarable one switches to escapePlayer. GetEaten destroys
 * the animal immediately.
 */
using UnityEngine;

public class FriendlyAnimalController : NPCAlly {
    public bool isRestrictedPath;
    public bool isScarable;
    public bool isActive;
    bool isDetected;

    void Awake () {
        initializeComponents();
        float detectionRange = 1.5f;
        float attackRange = 3f;
        float ascendFactor = 0.15f;
        float deathSpeedFactor = 25f;
        setParameters (detectionRange, attackRange, attackRange, ascendFactor, deathSpeedFactor);
        if (!isActive) {
            NPCAnim.turnOffAnimator ();
        }
        isDetected = false;
    }
    
    void Start() {
        getPlayer ();
    }
    
    void FixedUpdate () {
        if (isActive) {
            if(isRestrictedPath){
                // Once wayPointIndex passes the last waypoint, the idle animation starts once and
                // then stays on.
                if (wayPointIndex < wayPoints.Length) {
                    navigateThroughWayPoints ();
                } else {
                    if(!NPCAnim.currentAnimationEquals ("IsIdle")){
                        NPCAnim.idleAnimation();
                    }
                }
            } else if (!isDetected) {
                navigate ();
            } else if (isScarable) {
                escapePlayer ();
            } else {
                navigate ();
            }
        }
    }

    void OnTriggerEnter(Collider obj) {
        if(obj.CompareTag("Player")){
            isDetected = true;
        }
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            SetActiveStatus(true);
            NPCAnim.turnOnAnimator ();
        }
    }
    
    void OnTriggerExit(Collider obj) {
        // Restricted-path animals keep isDetected after contact ends. Their waypoint branch in
        // FixedUpdate never reads it.
        if(obj.CompareTag("Player")&& !isRestrictedPath){
            isDetected = false;
        }
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            SetActiveStatus(false);
            NPCAnim.turnOffAnimator ();
        }
    }

    void SetActiveStatus(bool toggle){
        isActive = toggle;
    }

    public void GetEaten(Transform playerMouth) {
        // The body is destroyed at once and is not attached to the mouth.
        Variables.isEatableFishArea = false;
        Destroy (NPCObject);
    }
}
