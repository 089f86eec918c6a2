/*
 * Runs a boat carrying a woman, which the player sinks by jumping onto it. While the player's
 * detection sphere overlaps it, the boat runs navigateBoats each physics step and the woman gets
 * an idle animation. A jumping contact calls destroyBoat, which sets the boat on fire and, four
 * seconds later, runs GetHit with the hit counter already at zero, so ThrowHumanDown follows. That
 * method detaches the woman and the boat, launches both with forces and starts two coroutines: the
 * boat sinks and is destroyed, and the woman falls and becomes an active HumanController. The
 * count field stops the throw and the mission tally from repeating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoatsController : NPCAlly {
    public bool isActive;
    Transform human;
    Transform boat;
    Transform BoatParent;
    /// <summary>
    /// Stage marker for ThrowHumanDown; its stages are described on that method.
    /// </summary>
    int count;
    public RuntimeAnimatorController anim;
    public RuntimeAnimatorController Idle_Anim;
    public Avatar avataranim;

    /// <summary>
    /// Hits left before a GetHit call throws the woman. Awake sets it to 2, and destroyBoat forces
    /// it to 0.
    /// </summary>
    int boatHits;
    GameObject boatHitEffect;
    /// <summary>
    /// Guards OnCollisionStay so destroyBoat runs at most once, even though contact is reported on
    /// every physics step.
    /// </summary>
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
        // attackRange fills both the second and the third slot of setParameters.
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
            // This local lookup is separate from the human field, which only ThrowHumanDown fills.
            // Here it only gives the woman the idle controller and the avatar.
            Transform human = NPCTransform.FindChild("Woman");
            if (human) {
                // An Animator is added when one is missing, so the avatar assignment below always
                // has a component to work on.
                if (!human.gameObject.GetComponent<Animator> ()) {
                    Animator anim = human.gameObject.AddComponent<Animator> ();
                    anim.runtimeAnimatorController = Idle_Anim;
               
                } else {
                    human.gameObject.GetComponent<Animator> ().runtimeAnimatorController = Idle_Anim;
                }
                human.gameObject.GetComponent<Animator>().avatar = avataranim;
            }
        }
        // The flag is set and saved before the panel is shown, so this boat-attack tip appears
        // only once, on level 9. The TutorialManager hides it 5 seconds later.
        if(obj.CompareTag("Player") && !UserPrefs.isTutorialFinished && UserPrefs.currentLevel.Equals(9)){
            UserPrefs.isTutorialFinished = true;
            UserPrefs.Save();
            SingletonForScripts<TutorialManager>.Instance.ShowTutorialPanel(SingletonForScripts<TutorialManager>.Instance.GetPanel(TutorialManager.TutorialType.BoatAttackTutorial));
            float changeScreenTime = 5;
            SingletonForScripts<TutorialManager>.Instance.Invoke("HideTutorialPanel", changeScreenTime);
        }     
    }

    void OnTriggerExit(Collider obj) {
        if (obj.CompareTag ("PlayerDetectionSphere")) {
            isActive = false;
        }
    }

    /// <summary>
    /// Contact reports arrive on every physics step, so the player only has to be jumping during
    /// one step of the touch.
    /// </summary>
    void OnCollisionStay(Collision collision) {
        if(collision.gameObject.tag.Equals("Player")){
            RotatePlayerUpDown RotateUpDown=playerObject.GetComponent<RotatePlayerUpDown>();
            if(RotateUpDown.Jump){
                if(!boatDestroyed){
                    boatDestroyed=true;
                    destroyBoat();
                }
            }
        }
    }

    public void GetHit()
    {
        // Effect, vibration, sound and shake play on every call, whether or not the woman is
        // thrown.
        Instantiate(Resources.Load("Effects/BoatHitEffect"), NPCTransform.position, NPCTransform.rotation);
        Handheld.Vibrate();
        SoundManager.Instance.playNonLivingSound(0);
        Handheld.Vibrate();
        shakeObject.shakeObject ();
        // Starting at 2, the first two calls only count down to 0. The third call finds 0
        // and throws the woman.
        if (boatHits > 0) {
            boatHits--;
        } else {
            ThrowHumanDown();

        }
    }

    IEnumerator gravityOff_human(){
        // Gravity and drag 1 make the woman sink, and her animator switches to the anim
        // controller.
        human.GetComponent<Rigidbody>().useGravity = true;
        human.GetComponent<Rigidbody>().drag = 1;
        human.gameObject.GetComponent<Animator>().runtimeAnimatorController = anim;
        human.gameObject.GetComponent<Animator>().avatar = avataranim;
        // Checks once per physics step until she falls to y 112 or below.
        while (human.position.y > 112) {
            yield return new WaitForFixedUpdate ();   
        }
        // At that depth she becomes a swimmer: she gets a trigger sphere of radius 4, loses
        // gravity, gets an active HumanController and has her Y position and rotation frozen, so
        // she stays at that height.
        human.gameObject.AddComponent<SphereCollider>().radius = 4;
        human.GetComponent<SphereCollider>().isTrigger = true;
        human.GetComponent<Rigidbody>().useGravity = false;
        human.gameObject.AddComponent<HumanController>();
        human.gameObject.GetComponent<HumanController>().isActive=true;
        human.gameObject.GetComponent<Animator>().enabled = true;
        human.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
    }

    IEnumerator gravityOff_boat() {
        boat.GetComponent<Rigidbody> ().useGravity = true;
        boat.GetComponent<Rigidbody> ().drag = 2;
        // Higher mass, a downward push of 40 and a torque of 60 about the x axis make the boat tip
        // over as it sinks.
        boat.GetComponent<Rigidbody> ().mass = 4;
        boat.GetComponent<Rigidbody> ().angularDrag = 0.15f;
        boat.GetComponent<Rigidbody> ().AddForce (Vector3.down*40);
        boat.GetComponent<Rigidbody> ().AddTorque (Vector3.right*60);

        // Once the boat is at y 60 or below, both the boat and the former NPC root are destroyed.
        while (boat.position.y > 60) {
            yield return new WaitForFixedUpdate ();
        }
        Destroy (boat.gameObject);
        Destroy (BoatParent.gameObject);
    }

    public void destroyBoat()
    {
        // The fire is parented to this object so it moves with it. ThrowHumanDown later hides it
        // by its "Fire(Clone)" name.
        GameObject fire = Instantiate(Resources.Load("Effects/Fire"), transform.position, Quaternion.identity) as GameObject;
        fire.transform.parent = this.transform;
        // boatHits is zeroed right after the call is scheduled, so the delayed GetHit skips the
        // countdown and calls ThrowHumanDown at once. The sequence is jump, fire, then the throw 4
        // seconds later.
        Invoke("GetHit",4);
        boatHits = 0;
        
    }


    /// <summary>
    /// count tracks progress: 0 before the lookup, 1 after it, 2 once thrown, and -1 once the
    /// mission is counted. So neither the throw nor the count repeats.
    /// </summary>
    public void ThrowHumanDown() {
        if (count == 0) {
            human = NPCTransform.FindChild ("Woman");
            boat = NPCTransform.FindChild ("boat");
            BoatParent = NPCTransform;
            count++;
        }
        if (human != null && count == 1) {
            // Once the tag is cleared, later tag checks no longer match this object.
            transform.tag="Untagged";
            // Unparenting all three lets each new rigidbody move on its own.
            human.parent = null;
            boat.parent = null;
            BoatParent.parent = null;
            count++;
            int force = 260;
            human.gameObject.AddComponent<Rigidbody> ();
            boat.gameObject.AddComponent<Rigidbody> ();
            // With force 260 the woman gets 260 upward plus 260 along the player's facing.
            // The boat gets half that lift.
            human.GetComponent<Rigidbody> ().AddForce (NPCTransform.up * force + playerTransform.forward * force);
            boat.GetComponent<Rigidbody> ().AddForce (NPCTransform.up * force * 0.5f + playerTransform.forward * force);
            human.GetComponent<Rigidbody> ().mass = 2;
            StartCoroutine (gravityOff_boat());
            StartCoroutine (gravityOff_human());
            // FindChild returns null when no fire was spawned, for example when the GetHit
            // countdown reached zero without destroyBoat.
            if (transform.FindChild ("Fire(Clone)")) {
                transform.FindChild ("Fire(Clone)").gameObject.SetActive (false);
            }

        }
        // In the same level-9 tutorial, the throw also moves currentTutorial on and hides the
        // panel after 2 seconds.
        if(!UserPrefs.isTutorialFinished && UserPrefs.currentLevel.Equals(9)){
            UserPrefs.isTutorialFinished = true;
            UserPrefs.Save();
            Variables.currentTutorial++;
            float hideScreenTime=2;
            SingletonForScripts<TutorialManager>.Instance.Invoke("HideTutorialPanel", hideScreenTime);
        }    
        if (Constants.currentLevelType.Equals(Constants.LevelType.BOAT_DESTRUCTION) && Variables.currentModeType.Equals(Variables.ModeType.CAREERMODE)) {
            // After the throw, count is 2 and then becomes -1, so later calls skip both the throw
            // and this decrement. The test only needs count >= 1, so the tally also happens when
            // no Woman child was found.
            if (count >= 1){
                count=-1;
                Variables.currentMissionCount--;
                Variables.killCount = Variables.currentMissionCount;
                GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().SetKillCount ();
            }

            // This check runs on every call in career boat levels, not only after a decrement.
            if (Variables.currentMissionCount <= 0) {
                Variables.killCount = 0;
                Camera.main.GetComponent<GameOverManager> ().LevelComplete ();
            }
        } else if (Variables.currentModeType.Equals (Variables.ModeType.FREEMODE) && count >= 1) {
            // In free mode the tally counts up as a running score instead of down toward a goal.
            count = -1;
            Variables.currentMissionCount++;
            Variables.killCount = Variables.currentMissionCount;
            GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().SetKillCount ();

        }
    }
}
