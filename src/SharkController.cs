/*
 * Shark enemy behaviour built on NPCEnemy. It stays inactive until a collider tagged
 * PlayerDetectionSphere enters its trigger. Each physics step then chooses behaviour by distance
 * to the player: attack within 12 (17 for names containing Boss), chase under 80, navigate under
 * 110, and nothing beyond. In attack range it faces the player, slides toward the nearest of the
 * player's AttackingPositions, picked once per approach, and attacks on a cooldown. getHit lowers
 * health, shows blood and the enemy health bar, swaps boss textures as health falls, and on death
 * updates the mission count and destroys the object after the death animation.
 */
using UnityEngine;

public class SharkController : NPCEnemy
{

    public bool isActive;
    private EnemyBO shark;
    private GameObject bloodEffect;
    private int attack_range;
    private Transform[] enemyPos;
    private bool isPosCalculated;
    private Transform targetPos;
    private bool isAttackTutorialCalled;

    

    void Awake()
    {
        
        
        initializeComponents();
        float speed = 2f, turnSpeed=5f;
        setParameters(speed, turnSpeed);
        float attackRange = 4f;
        setAttackAttributes(1, attackRange);
        // With 30 health, the boss texture thresholds of 13 and 6 fall on the third and fifth
        // five-point hits.
        setHealth(30);
        isActive=false;
        // The pose is recorded in Awake, before the shark moves, so free mode later hands
        // SpawnManager the starting pose rather than where it died.
        shark = new EnemyBO();
        shark.enemyName = gameObject.name;
        shark.enemyPosition = NPCTransform.position;
        shark.enemyRotation = NPCTransform.rotation;
    }

    void Start()
    {
        eventHandler = GameObject.FindWithTag("Hud").GetComponent<EventHandler>();

        bloodEffect = Resources.Load("Effects/BloodSpurt") as GameObject;

        getPlayer();

        if (name.Contains("Boss"))
        {
            attack_range = 17;
        }
        else
        {
            attack_range = 12;
        }

        // Requires an object tagged Player with an AttackingPositionController; the array is read
        // by reference, not copied.
        enemyPos = GameObject.FindGameObjectWithTag("Player").GetComponent<AttackingPositionController>().AttackingPositions;
    }

    void FixedUpdate()
    {
        if (isActive && !npcHealth.getDeathStatus())
        {
            if (Vector3.Distance(playerTransform.position, NPCTransform.position) < attack_range)
            {
                
                // The attack-button tutorial shows at most once per shark, only on level 2 while
                // the tutorial is unfinished, and TutorialManager hides it after four seconds.
                if(!UserPrefs.isTutorialFinished && (UserPrefs.currentLevel.Equals(2)) && !isAttackTutorialCalled)
                {
                    isAttackTutorialCalled = true;
                    Variables.currentTutorial++;
                    TutorialManager.Instance.ShowTutorialPanel(TutorialManager.Instance.GetPanel(TutorialManager.TutorialType.AttackBtnTutorial));
                    float delay = 4f;
                    TutorialManager.Instance.Invoke("HideTutorialPanel", delay);
                }

                // The nearest attack position is chosen once per entry into range. Every other
                // distance branch resets the flag, so the next approach picks again.
                if (!isPosCalculated)
                {
                    isPosCalculated = true;
                    float min = float.MaxValue;
                    for (int i=0;i<enemyPos.Length;i++)
                    {
                        float dist = Vector3.Distance(enemyPos[i].position, transform.position);
                        if(dist < min)
                        {
                            min = dist;
                            targetPos = enemyPos[i];
                        }
                    }
                }
                NPCTransform.LookAt(playerTransform);
                // The slide covers a 0.2*deltaTime share of the remaining gap per step. Inside
                // FixedUpdate deltaTime is the fixed step, so a 0.02 s step gives 0.4 percent.
                transform.position = Vector3.Lerp(transform.position, targetPos.position, Time.deltaTime * 0.2f);
                
                // Attacks are rate-limited by attackTimeStamp plus attackDuration from the base
                // class. The animation goes back to idle 1.5 s after each attack.
                if (Time.time > attackTimeStamp + attackDuration)
                {
                    attackTimeStamp = Time.time;
                    deliverAttack();
                    float delay = 1.5f;
                    Invoke("ResetAttack", delay);
                }
            }
            else if (Vector3.Distance(playerTransform.position, NPCTransform.position) < 80)
            {
                isPosCalculated = false;
                chasePlayer();
            }
            else if (Vector3.Distance(playerTransform.position, NPCTransform.position) < 110)
            {
                isPosCalculated = false;
                navigate();
            }
            else
            {
                isPosCalculated = false;
            }
        }
        
        
    }

    void ResetAttack()
    {
        NPCAnim.idleAnimation();
    }

    void OnTriggerEnter(Collider obj)
    {
        // Touching another collider tagged Enemy marks the area as non-human and refreshes the
        // HUD's button image.
        if (obj.CompareTag("Enemy"))
        {
            Variables.isHumanArea = false;
            GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetBtnImage();
        }
        if (obj.CompareTag("PlayerDetectionSphere"))
        {
            // The animator is switched on and off together with activity, so inactive sharks do
            // not animate.
            isActive = true;
            NPCAnim.turnOnAnimator();
        }
        
        
    }

    void OnTriggerExit(Collider obj)
    {
        if (obj.CompareTag("PlayerDetectionSphere"))
        {
            isActive = false;
            NPCAnim.turnOffAnimator();
        }
    }

    void setActiveStatus(bool toggle)
    {
        isActive = toggle;
    }

    public override void getHit(int damage)
    {
        // After death the health and effects block is skipped, but the arrow below is still
        // hidden.
        if (!npcHealth.getDeathStatus())
        {
            npcHealth.reduceHealth(damage);

            eventHandler.showEnemyHealthBar();
            // hideHealthBar runs three seconds later, and it hides the bar only if the player has
            // moved away by then.
            Invoke("hideHealthBar",3);
            eventHandler.setEnemyHealth(npcHealth.getCurrentHealth(), npcHealth.getTotalHealth());

            if (name.Contains("Boss"))
            {
                // Boss textures follow the 5-damage bites: 30, 25, 20, 15, then 10 selects texture
                // 0, 5 selects texture 1, and 0 (death) selects texture 2.
                if(npcHealth.getDeathStatus())
                {
                    GetComponentInChildren<TextureChanger>().changeTexture(2);
                }
                else if (npcHealth.getCurrentHealth() <= 6)
                {
                    GetComponentInChildren<TextureChanger>().changeTexture(1);
                }
                else if(npcHealth.getCurrentHealth() <= 13)
                {
                    GetComponentInChildren<TextureChanger>().changeTexture(0);
                }
            }
            
            // Blood spawns two units ahead of the shark on every damaging hit, using the prefab's
            // own rotation.
            Instantiate(bloodEffect, NPCTransform.position+(NPCTransform.forward*2), bloodEffect.transform.rotation);
            if (npcHealth.getDeathStatus())
            {
                eventHandler.hideEnemyHealthBar();
                NPCAnim.deathAnimation();

                // In career ANIMAL_KILLING levels the count runs down to zero, which triggers
                // level completion. In any other mode it counts up. Other career level types leave
                // it unchanged.
                if (Variables.currentModeType.Equals(Variables.ModeType.CAREERMODE))
                {
                    if (Constants.currentLevelType.Equals(Constants.LevelType.ANIMAL_KILLING))
                    {
                        Variables.currentMissionCount--;
                        Variables.killCount = Variables.currentMissionCount;
                        GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetKillCount();
                        if (Variables.currentMissionCount <= 0)
                        {
                            Variables.killCount = 0;
                            Camera.main.GetComponent<GameOverManager>().LevelComplete();
                        }
                    }
                }
                else
                {
                    Variables.currentMissionCount++;
                    Variables.killCount = Variables.currentMissionCount;
                    GameObject.FindWithTag("Hud").GetComponent<EventHandler>().SetKillCount();
                }

                float deathAnimationTime = 5f;
                if (NPCObject != null)
                {
                    // The radar search starts 0.2 s after the five-second destroy delay, so it
                    // begins once the shark is gone.
                    if (GameObject.FindGameObjectWithTag("Radar"))
                        GameObject.FindWithTag("Radar").GetComponent<Radar>().StartSearch(deathAnimationTime + 0.2f);

                    if (Variables.currentModeType.Equals(Variables.ModeType.FREEMODE))
                    {
                        GameObject.FindGameObjectWithTag("Manager").GetComponent<SpawnManager>().saveEnemyTransform(shark);
                    }
                    Destroy(NPCObject, deathAnimationTime);
                }
            }
        }
        if (NPCTransform.FindChild("Arrow3D"))
        {
            NPCTransform.FindChild("Arrow3D").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The bar stays visible while the player is within 8 units, since only a farther player
    /// triggers hiding.
    /// </summary>
    public void hideHealthBar()
    {
        if (Vector3.Distance(playerTransform.position, transform.position) > 8)
            eventHandler.hideEnemyHealthBar();
    }
}
