/*
 * Drives a tropical fish with the same cycle as the dolphin controller: it runs navigate_Tropical
 * until the player touches it, runs escapeTropical while detected, and goes back to navigating 6
 * seconds after contact ends. On contact it marks the area as eatable, turns the player to face
 * the fish and calls GrabAttack. GetEaten leaves a blood cloud, hides the arrow marker and
 * destroys the fish after 0.25 seconds, without changing any mission tally.
 */
using UnityEngine;

public class TropicalController : NPCAlly {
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
            Variables.isEatableFishArea=true;
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetBtnImage();
            if(!isDetected){
                
                isDetected=true;
            }
            // A slow-down left over from an earlier exit is cancelled, so it cannot end detection
            // while the player is touching again.
            CancelInvoke("SlowDown");
            // The target uses the player's own height, so LookAt only turns the player around the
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
        Variables.isEatableFishArea = false;
        float deathDelay = 0.25f;
        // The blood cloud appears 5 units in front of the player, not at the fish.
        Instantiate(Resources.Load("Effects/BloodCloud"), playerTransform.position + playerTransform.forward * 5, NPCTransform.rotation);
        Handheld.Vibrate();
        if(NPCTransform.FindChild("Arrow3D")){
            NPCTransform.FindChild("Arrow3D").gameObject.SetActive(false);
        }
        Destroy (NPCObject, deathDelay);
    }
}
