/*
 * Drives a dolphin that runs navigate_Tropical until the player touches it, then escapeTropical,
 * and returns to navigating 6 seconds after contact ends. On contact it plays a dolphin sound,
 * marks the area as eatable, turns the player to face it and calls GrabAttack. GetEaten ends the
 * dolphin: in dolphin-eating levels it lowers the mission count, then pins the body to the
 * player's mouth and destroys it after 2.5 seconds.
 */
using UnityEngine;

public class DolphinController : NPCAlly {
    public bool isActive;
    public bool isScarable;
    bool isDetected;

    void Awake () {
        initializeBoatsComponents();
        float detectionRange = 2f;
        float attackRange = 2f;
        float navigationRange = 7.5f;
        float ascendFactor = 0.005f;
        float deathSpeedFactor = 25f;
        // The argument order differs from the boat controllers: navigationRange goes in the third
        // slot and ascendFactor in the fourth.
        setParameters (detectionRange, attackRange, navigationRange, ascendFactor, deathSpeedFactor);
    }
    
    void Start() {
        getPlayer ();
    }
    
    void FixedUpdate () {
        if (isActive) {
            if(!isDetected){
                navigate_Tropical ();
            } else if (isDetected) {
                escapeTropical();
            }
        }
    }
    
    void SetActiveStatus(bool toggle){
        isActive = toggle;
    }
    
    void OnTriggerEnter(Collider obj) {
        if(obj.CompareTag("Player")){
            SoundManager.Instance.playDolphinSound();
            Variables.isEatableFishArea=true;
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetBtnImage();
            if(!isDetected){
                
                isDetected=true;
            }
            // Cancelling here stops a slow-down scheduled by an earlier exit from ending detection
            // while the player is touching again.
            CancelInvoke("SlowDown");
            // The target uses the player's own height, so LookAt turns the player only around the
            // vertical axis.
            Vector3 target=new Vector3(this.transform.position.x,obj.transform.position.y,this.transform.position.z);
            obj.transform.LookAt(target);
            obj.GetComponent<PlayerController> ().GrabAttack ();
        }
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            SetActiveStatus(true);
        }
    }
    
    void OnTriggerExit(Collider obj) {
        if(obj.CompareTag("Player")){
            Variables.isEatableFishArea=false;
            if(isDetected){
                
                float delaySlowDown = 6f;
                // SlowDown clears isDetected 6 seconds after the player leaves, which switches
                // FixedUpdate back to navigate_Tropical.
                Invoke("SlowDown", delaySlowDown);
            }
        }
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            SetActiveStatus(false);
        }
    }
    
    void SlowDown(){
        isDetected = false;
    }
    
    public void GetEaten(Transform playerMouth) {
        // The collider and animator are disabled first, so the carried body raises no more
        // triggers and stops animating.
        GetComponent<SphereCollider> ().enabled = false;
        GetComponent<Animator> ().enabled = false;
        Variables.isEatableFishArea = false;
        // The blood cloud appears 2 units in front of the player, not at the dolphin.
        Instantiate(Resources.Load("Effects/BloodCloud"), playerTransform.position + playerTransform.forward * 2, NPCTransform.rotation);
        Handheld.Vibrate();
        // For example, in a dolphin-eating level with a mission count of 3, this leaves 2.
        // Reaching 0 completes the level.
        if(Constants.currentLevelType.Equals(Constants.LevelType.DOLPHIN_EATING)){
            Variables.currentMissionCount--;
            Variables.killCount=Variables.currentMissionCount;
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetBtnImage();
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetKillCount();
            if(Variables.currentMissionCount <= 0){
                
                Variables.killCount=0;
                Camera.main.GetComponent<GameOverManager>().LevelComplete();
                
            }
        }
        SetActiveStatus (false);
        NPCTransform.parent = playerMouth;
        NPCTransform.localPosition = new Vector3 (0, 0, 0);
        NPCTransform.localRotation=playerMouth.localRotation;
        NPCTransform.eulerAngles=new Vector3(0,180,0);
        // Disabling the script stops FixedUpdate, so the carried body no longer moves by itself.
        enabled=false;
        float deathDelay = 2.5f;
        if(GameObject.FindGameObjectWithTag("Radar")){
            // The radar search gets 2.7 seconds, 0.2 more than the destroy delay.
            GameObject.FindWithTag("Radar").GetComponent<Radar>().StartSearch(deathDelay+0.2f);
        }
        
        Destroy (NPCObject, deathDelay);
    }
}
