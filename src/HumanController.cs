/*
 * Controls a human swimmer that acts only while the player's detection sphere overlaps it,
 * following waypoints or navigating. On the first contact with the player it switches to fast
 * swimming and runs escapePlayer, turning every 3 seconds from level 3 on. Detection ends 6
 * seconds after contact does. GetEaten advances the tutorial and mission tallies, attaches the
 * body to the player's mouth with a death animation and destroys it after 2 seconds unless the
 * kill count is zero. The EnemyBO built in Awake holds the spawn name, position and rotation, and
 * GetEaten hands it to the SpawnManager in free mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HumanController : NPCAlly {
    public bool isRestrictedPath;
    public bool isActive;
    /// <summary>
    /// Set by player contact and cleared by SlowDownSwimSpeed.
    /// </summary>
    bool isDetected;
    /// <summary>
    /// Once set, it blocks every trigger reaction to the player, so a carried body cannot become
    /// active again.
    /// </summary>
    bool isEaten;
    /// <summary>
    /// Set on first contact and never cleared in this class.
    /// </summary>
    bool isEscaping;

    float baseEscapeSpeed=5;

    EnemyBO human;

    /// <summary>
    /// True when a new turnFromPlayer may start. The coroutine clears it for 3 seconds.
    /// </summary>
    bool take_turn;
    BoxCollider[] islandColliders;
    
    void Awake () {
        initializeComponents();
        if (GameObject.Find("Islands"))
        {
            // Collisions between this human's BoxCollider and every island BoxCollider are
            // ignored, so the swimmer can pass through islands.
            islandColliders = GameObject.Find("Islands").GetComponentsInChildren<BoxCollider>();

            if (GetComponent<BoxCollider>())
            {
                foreach (BoxCollider islandCollider in islandColliders)
                {
                    Physics.IgnoreCollision(GetComponent<BoxCollider>(), islandCollider);
                }

            }
        }

        
        float detectionRange = 1.5f;
        float attackRange = 3f;
        // Escape speed grows with the level. At level 4, 5 + 4/2 gives 7.
        float baseSpeed=baseEscapeSpeed + UserPrefs.currentLevel/2;
        float ascendFactor = 0.1f;
        float deathSpeedFactor = 5f;
        setParameters (detectionRange, attackRange, baseSpeed, ascendFactor, deathSpeedFactor);
        if (!isActive) {
            NPCAnim.turnOffAnimator ();
        }
        else {
            NPCAnim.turnOnAnimator ();
        }
        isDetected = false;
        isEaten = false;
        // The record holds the state at spawn, so free mode saves where the human started, not
        // where it was eaten.
        human = new EnemyBO ();
        human.enemyName = gameObject.name;
        human.enemyPosition = NPCTransform.position;
        human.enemyRotation = NPCTransform.rotation;
    }
    
    void Start() {
        // Collisions with objects tagged "ignore_Collider" are switched off only when the game is
        // in its gameplay state at start.
        if (GameManager.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY) {
            GameObject[] obstructMeshs = GameObject.FindGameObjectsWithTag ("ignore_Collider");
            for (int i=0; i<obstructMeshs.Length; i++) {
                if (NPCTransform.GetComponent<BoxCollider> ())
                    Physics.IgnoreCollision (obstructMeshs [i].GetComponent<Collider> (), NPCTransform.GetComponent<BoxCollider> ());
            }
        }
        getPlayer ();
    }
    
    void FixedUpdate () {
        if (isActive) {
            if(isRestrictedPath){
                if (wayPointIndex < wayPoints.Length) {
                    navigateThroughWayPointsHuman();
                } else {
                    if(!NPCAnim.currentAnimationEquals ("IsIdle")){
                        NPCAnim.idleAnimation();
                    }
                }
            } else if (!isDetected) {
                navigate ();
            } else if (isDetected && isEscaping) {
                // Because of the take_turn check, only one turnFromPlayer runs at a time, while
                // escapePlayer still runs on every step.
                if (take_turn && UserPrefs.currentLevel > 2) {
                    StartCoroutine (turnFromPlayer());
                }
                escapePlayer();
            }
        }

    }

    IEnumerator turnFromPlayer(){
        take_turn=false;
        turn ();
        yield return new WaitForSeconds (3f);
        take_turn = true;
    }

    void OnTriggerEnter(Collider obj) {
        if(obj.CompareTag("Player") && !isEaten){
            isDetected = true;
            Variables.isHumanArea=true;
            if(GameObject.FindWithTag("Hud"))
                GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetBtnImage();
            // The escape starts once. Any pending slow-down is cancelled on every touch so fleeing
            // does not stop early.
            if(!isEscaping){

                isEscaping=true;
                take_turn = true;
                // isEscaping stays set, so the speed-up happens only on the first contact.
                SpeedUpSwimSpeed();
            }
            CancelInvoke("SlowDownSwimSpeed");
            // On level 0, tutorial step 1 moves to step 2 and the attack tip shows for 4 seconds.
            if(!UserPrefs.isTutorialFinished && UserPrefs.currentLevel.Equals(0) && Variables.currentTutorial.Equals(1)){
                Variables.currentTutorial++;
                SingletonForScripts<TutorialManager>.Instance.ShowTutorialPanel(SingletonForScripts<TutorialManager>.Instance.GetPanel(TutorialManager.TutorialType.AttackTutorial));
                float changeScreenTime=4;
                SingletonForScripts<TutorialManager>.Instance.Invoke("HideTutorialPanel", changeScreenTime);
            }
        }
        if (obj.CompareTag ("PlayerDetectionSphere")&& !isEaten) {
            SetActiveStatus(true);
            NPCAnim.turnOnAnimator ();
        }
    }
    
    void OnTriggerExit(Collider obj) {
        if(obj.CompareTag("Player")){
            Variables.isHumanArea=false;
            // The slow-down timer is never set for restricted-path humans.
            if(!isRestrictedPath && isEscaping){
                
                float delaySlowDown = 6f;
                Invoke("SlowDownSwimSpeed", delaySlowDown);
            }
        }
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            SetActiveStatus(false);
            if(!isEaten)
                NPCAnim.turnOffAnimator ();
        }
    }
    
    void SpeedUpSwimSpeed(){
        float swimMode=1;
        NPCAnim.setLocomotionSpeed (swimMode);
    }
    
    void SlowDownSwimSpeed(){
        // Clearing isDetected sends FixedUpdate back to navigate on the next step.
        isDetected = false;
        float swimMode=0;
        NPCAnim.setLocomotionSpeed (swimMode);
    }
    
    public void SetActiveStatus(bool toggle){
        isActive = toggle;
    }
    
    public void GetEaten(Transform playerMouth) {
        isEaten = true;
        // The human is marked eaten and inactive first, so neither triggers nor FixedUpdate act on
        // it while it is carried.
        SetActiveStatus (false);
	
        if(NPCTransform.FindChild("Arrow3D")){
            NPCTransform.FindChild("Arrow3D").gameObject.SetActive(false);
        }
        // On level 0, tutorial step 2 moves to step 3 and the panel hides after 2 seconds.
        if(!UserPrefs.isTutorialFinished && UserPrefs.currentLevel.Equals(0) && Variables.currentTutorial.Equals(2)){
            Variables.currentTutorial++;
            float hideScreenTime=2;
            SingletonForScripts<TutorialManager>.Instance.Invoke("HideTutorialPanel", hideScreenTime);
        }
        if(Constants.currentLevelType.Equals(Constants.LevelType.HUMAN_KILLING) && Variables.currentModeType.Equals(Variables.ModeType.CAREERMODE)){
            Variables.currentMissionCount--;
            Variables.killCount = Variables.currentMissionCount;
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetKillCount();
            if(Variables.currentMissionCount <= 0){
                
                Variables.killCount=0;
                Camera.main.GetComponent<GameOverManager>().LevelComplete();

            }   
        } else if(Variables.currentModeType.Equals(Variables.ModeType.FREEMODE)) {
            
            // Free mode passes the spawn record on and raises a running count instead of lowering
            // a goal.
            GameObject.FindGameObjectWithTag("Manager").GetComponent<SpawnManager>().saveEnemyTransform(human);
            Variables.currentMissionCount++;
            Variables.killCount = Variables.currentMissionCount;
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetKillCount();
        }
        NPCAnim.deathAnimation();
        NPCTransform.parent = playerMouth;
        NPCTransform.localPosition = Vector3.zero;
        string sound_male="Male";

        // Names containing "Male" pick human sound 0, and all other names pick sound 1.
        if (this.name.Contains(sound_male)) {
            SoundManager.Instance.playHumanSound(0);
        } else {
            SoundManager.Instance.playHumanSound(1);
        }
        // Collisions between the body's box and the player's capsule are ignored, so the carried
        // body does not push the player.
        if (NPCTransform.GetComponent<BoxCollider> () && NPCTransform.GetComponent<BoxCollider> ().enabled)
            Physics.IgnoreCollision (NPCTransform.GetComponent<BoxCollider> (), playerTransform.GetComponent<CapsuleCollider> ());
        Variables.isHumanArea = false;

        Instantiate(Resources.Load("Effects/BloodCloud"), NPCTransform.position,NPCTransform.rotation);
        Handheld.Vibrate();
        float delay = 2f;
        if(GameObject.FindGameObjectWithTag("Radar")){
            GameObject.FindWithTag("Radar").GetComponent<Radar>().StartSearch(delay+0.2f);
        }

        if(this.name.Contains("diver")){
            NPCRigidbody.isKinematic=true;
        }
        if(NPCObject.GetComponent<BoxCollider>()){
            NPCObject.GetComponent<BoxCollider>().enabled=false;
            NPCRigidbody.isKinematic=true;
        }
        NPCTransform.localPosition = Vector3.zero;
        NPCTransform.localRotation=playerMouth.localRotation;
        NPCTransform.eulerAngles=new Vector3(0,180,0);
        // In career mode, eating the last human sets killCount to 0, so that body is not
        // destroyed. For example, a mission count of 1 becomes 0 and the body stays in the mouth.
        if(Variables.killCount > 0)
            Destroy (NPCObject, delay);
    }
    IEnumerator tearApart(Transform playerMouth){

        // After 0.2 seconds, the female or the generic body-parts prefab is spawned at the body's
        // position, using the prefab's own rotation.
        yield return new WaitForSeconds (0.2f);
        GameObject body_parts;
        if (NPCObject.name.Contains ("Female")) {
            body_parts = Resources.Load ("BodyPartsFemale") as GameObject;
        } else {
            body_parts=Resources.Load("BodyParts") as GameObject;
        }

        GameObject parts=(GameObject)Instantiate(body_parts,NPCObject.transform.position,body_parts.transform.rotation);
        yield return null;
    }

}
