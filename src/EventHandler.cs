/*
 * Drives the in-level HUD: player and enemy health bars, kill count, level description, challenge
 * timer and the trigger, jump and attack buttons, and passes button presses to the player's
 * PlayerController and RotatePlayerUpDown. Start creates a FeedPlayer overlay, finds or creates
 * the Referrer that supplies button sprites, fades the level description in, and fades it out
 * after 6 s. LateUpdate repeats an attack while the attack button is held, hides the health bar 10
 * s after the last hit, and handles the low-health warning. setChallengeTimer starts a
 * once-per-second decrementTimer; CancelInvoke in the success, failure and stop paths ends it.
 * Shared state lives in the static Variables and UserPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EventHandler : MonoBehaviour {
	GameObject player;
	public CanvasGroup triggerButtonPanel;
	public Image triggerButton;
	// Timer attributes to quest
	
	int challengeTimer;
	/// <summary>
	/// The timer's starting value, kept so decrementTimer can tell when half the time is gone.
	/// </summary>
	int challengeTimerTotal;


	// Health bar attributes of player
	float healthBarIncreaseFactor;

	float attackTimeStamp;
	float attackInterval;
	/// <summary>
	/// True between OnAttackDown and OnAttackUp; while set, LateUpdate triggers an attack every
	/// frame.
	/// </summary>
	bool isRepeatAttack;

	public CanvasGroup playerHealthPanel;
	public Image playerHealthBar;
	float updatedPlayerHealth;

	float playerHealthDisplayDuration;
	/// <summary>
	/// Time of the latest hit; the health bar is hidden once 10 s pass without a new one.
	/// </summary>
	float playerHitTimeStamp;
	
	// Health bar attributes for - enemy
	public CanvasGroup enemyHealthPanel;
	public Image enemyHealthBar;
	
	// Tutorial challenge, HUD attributes
	public CanvasGroup tutorialChallengePanel;
	public Text tutorialDescription;

	// level description
	public CanvasGroup levelDescriptionPanel;
	public Text levelDescription;

	// points for bg map
	public CanvasGroup bgPoints;
	public Text killCount;
	
	// blood screen at middle of the screen
	public CanvasGroup bloodyScreen;

	Text timeText;
	public CanvasGroup ButtonUp;
	public CanvasGroup ButtonDown;
	public CanvasGroup jumpBtn;


	public CanvasGroup attackBtn;


	/// <summary>
	/// Set once per run when recording is allowed and the timer passes its halfway point; cleared
	/// when the timer runs out.
	/// </summary>
	bool snapshotTaken;
	private ReferenceScript spriteReferences;


	GameObject feedplayer;

	// Use this for initialization
	void Start () {
		// Its FeedPlayerController.startFade flag is switched on and off by LateUpdate according
		// to health.
		feedplayer =(GameObject) Instantiate(Resources.Load("uGUIMenus/FeedPlayer"));

		// set healthbar increase factor to 20 percent
		healthBarIncreaseFactor = 0.2f;
		Variables.killCount = Variables.currentMissionCount;

		SetKillCount();
		SoundManager.Instance.setGameLevelSounds(GameManager.SoundState.GAMEPLAYSOUND);

		player = GameObject.FindWithTag("Player");
		// Reuses an existing Referrer if the scene has one, otherwise instantiates it from
		// Resources, so sprite lookups always have a source.
		if (GameObject.FindWithTag("Referrer") == null) {
			GameObject getReferences = (GameObject) Instantiate(Resources.Load("Referrer"));
			spriteReferences = getReferences.GetComponent<ReferenceScript>();
		} else {
			spriteReferences = GameObject.FindWithTag("Referrer").GetComponent<ReferenceScript>();
		}
		
		//reset attack time
		attackInterval = 1.15f;
		attackTimeStamp = Time.time;

		playerHealthDisplayDuration = 10f;
		playerHitTimeStamp = Time.time;
		Variables.isPlayerHealthBarShowing = false;

		Variables.isEnemyHealthBarShowing = false;

		Variables.isLevelComplete = false;
		UpdateLevelDescription();
		ShowPanel(levelDescriptionPanel);
		// The first-time flag for level 0 is cleared and saved at once, so later loads see it as
		// false.
		if (UserPrefs.isFirstTimeLevelOne && UserPrefs.currentLevel.Equals(0)) {
			UserPrefs.isFirstTimeLevelOne = false;
			UserPrefs.Save();
		}


		float delayTime = 6f;
		// The description fades in over about 1 s; the fade-out waits 6 s from Start, then takes
		// about 1 s.
		HidePanel(levelDescriptionPanel, delayTime);

		Variables.killCount = Variables.currentMissionCount;
		SetKillCount();

		if (!Variables.levelFail) {
			setJumpButtonStatus();
		}

		// Free mode hides the kill-count panel and stops it from taking clicks or raycasts.
		if (Variables.currentModeType.Equals(Variables.ModeType.FREEMODE)) {
			bgPoints.alpha = 0f;
			bgPoints.interactable = false;
			bgPoints.blocksRaycasts = false;
		}

	}

	void LateUpdate() {
		if (isRepeatAttack) {
			if (Variables.isHumanArea || Variables.isEatableFishArea) {
				GameObject.FindWithTag("Player").GetComponent<PlayerController>().GrabAttack();
			} else {
				GameObject.FindWithTag("Player").GetComponent<PlayerController>().BiteAttack();
			}
		}
		// Example: a hit at 12 s keeps the bar up until Time.time passes 22.
		if (Variables.isPlayerHealthBarShowing && Time.time > playerHealthDisplayDuration + playerHitTimeStamp) {
			// reset user hit timestamp
			playerHitTimeStamp = Time.time; 
			hidePlayerHealthBar();
		}
		// Below 30 % fill, showPlayerHealthBar runs every frame and resets the hit time, so the
		// bar stays visible while health is low. Otherwise the warning sound is stopped and the
		// fade flag cleared every frame.
		if (playerHealthBar.fillAmount < 0.3f && GameManager.Instance.GetCurrentGameState().Equals(GameManager.GameState.GAMEPLAY)) {
				SoundManager.Instance.playHealthSound ();
			feedplayer.GetComponent<FeedPlayerController>().startFade=true ;
		showPlayerHealthBar();
		}
		else{
				SoundManager.Instance.stopHealthSound();
			feedplayer.GetComponent<FeedPlayerController>().startFade=false ;

		}

	}

	public void setJumpButtonStatus() {
		// The jump button is shown and clickable only while RotatePlayerUpDown reports the player
		// on the surface.
		if (player.GetComponent<RotatePlayerUpDown>().isOnSurface) {
			jumpBtn.alpha = 1f;
			jumpBtn.interactable = true;
			jumpBtn.blocksRaycasts = true;
		} else {
			jumpBtn.alpha = 0f;
			jumpBtn.interactable = false;
			jumpBtn.blocksRaycasts = false;
		}
	}

	private int adsStatus;

	void UpdateLevelDescription() {
		// Descriptions are indexed by UserPrefs.currentLevel.
		levelDescription.text = Constants.LEVEL_DESCRIPTION[UserPrefs.currentLevel];
	}

	// Health Bar Methods section 
	public void reduceHealth(float healthDecrement) {
		// The fill value is the player's health; Image clamps fillAmount to 0–1, so it cannot go
		// below 0.
		playerHealthBar.fillAmount -= healthDecrement;
	}

	public bool isPlayerDead() {
		if (playerHealthBar.fillAmount <= 0f) {
			return true;
		}
		return false;
	}

	// to make panel visible
	public void ShowPanel(CanvasGroup panel) {
		StartCoroutine(FadeInPanel(panel));
	}

	/// <summary>
	/// time advances by deltaTime / duration after each fixed-update wait, so the fade takes about
	/// one second. The final assignment sets the exact end value that the loop stops short of.
	/// </summary>
	IEnumerator FadeInPanel(CanvasGroup panel) {
		float startAlpha  = 0f;
		float endAlpha = 1f;
		float duration = 1f;

		float speed = 1f/duration;
		float time = 0f;
		while (time < 1f) {
			panel.alpha = Mathf.Lerp(startAlpha, endAlpha, time);		
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime * speed;
		}
		panel.alpha = 1f;
	}

	public void StopFading() {
		// Setting this flag makes any running FadeOutPanel loop snap its panel to alpha 0.
		Variables.isLevelComplete = true;
		StopCoroutine("FadeOutPanel");
	}
	
	public void InstantHidePanel(CanvasGroup panel) {
		panel.alpha = 0f;
	}
	//to hide the panel after a certain time
	public void HidePanel(CanvasGroup panel, float delayTime) {
		StartCoroutine(FadeOutPanel(panel, delayTime));
	}

	IEnumerator FadeOutPanel(CanvasGroup panel, float delayTime) {
			yield return new WaitForSeconds(delayTime);
		float startAlpha = 1f;
		float endAlpha = 0f;
		float duration = 1f;
		float speed = 1f/duration;
		float time = 0f;
		while (time < 1f) {
			// On level completion the loop sets alpha 0 without yielding, so it finishes within
			// the same frame.
			if (Variables.isLevelComplete) {
				panel.alpha = 0f;
			} else {
				panel.alpha = Mathf.Lerp(startAlpha, endAlpha, time);
				yield return new WaitForFixedUpdate();
			}
			time += Time.deltaTime * speed;
		}
		panel.alpha = 0f;
	}

	public void blinkBloodyScreen() {
		// Fades the blood overlay from 0.75 alpha toward 0 over about 3 s.
		StartCoroutine(fadeScreen(0.75f, 0f, 3f));
	}

	IEnumerator fadeScreen(float startAlpha, float endAlpha, float duration) {
		float speed = 1f/duration;
		float time = 0f;
		while (time < 1f) {
			bloodyScreen.alpha = Mathf.Lerp(startAlpha, endAlpha, time);		
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime * speed;
		}
	}

	public void showPlayerHealthBar() {
		setPlayerHitTimeStamp();
		Variables.isPlayerHealthBarShowing = true;
		playerHealthPanel.alpha = 1f;
	}

	public void hidePlayerHealthBar() {
		Variables.isPlayerHealthBarShowing = false;
		playerHealthPanel.alpha = 0f;
	}

	public void setPlayerHealth(int currentHealth, int totalHealth) {
		// Float division, for example 30 / 120 = 0.25; a totalHealth of 0 gives infinity or NaN,
		// not an exception.
		updatedPlayerHealth = ((float)currentHealth)/((float) totalHealth);
	}

	public void setPlayerHitTimeStamp() {
		playerHitTimeStamp = Time.time;
	}

	// Health Bar Methods section - ENEMY
	public void showEnemyHealthBar() {
		Variables.isEnemyHealthBarShowing = true;
		enemyHealthPanel.alpha = 1f;
	}

	public void hideEnemyHealthBar() {
		Variables.isEnemyHealthBarShowing = false;
		enemyHealthPanel.alpha = 0f;
	}

	public void setEnemyHealth(int currentHealth, int totalHealth) {
		// Same ratio as the player, written straight to the enemy bar's fill.
		enemyHealthBar.fillAmount = ((float)currentHealth)/((float) totalHealth);
	}

	public void updateHealthBar() {
		// Adds 20 % of a full bar, for example 0.5 to 0.7; Image clamps the result at 1.
		playerHealthBar.fillAmount += healthBarIncreaseFactor;
	} 

	// Tutorial challenge HUD
	public void ToggleTutorialPanel(float toggleValue) {
		tutorialChallengePanel.alpha = toggleValue; // toggleValue = {0, 1}
	}

	public void SetNewTutorialDescription(int tutorialID) {
		tutorialDescription.text = Constants.TUTORIAL_DESCRIPTION[tutorialID];
	}

	public void SetKillCount() {
		// Negative counts are shown as 0.
		if (Variables.killCount <= 0) {
			Variables.killCount = 0;
		}
		killCount.text = Variables.killCount.ToString();
	}

	// challenge timer related
	public void UpdateLabels() {
	}

	public void stopTimerOnFailure() {
		Variables.questSuccessful = false;
		// Cancels every pending Invoke on this component, the challenge timer and any jump steps
		// included.
		CancelInvoke();
		
		Instantiate(Resources.Load("uGUIMenus/QuestPickPanel"));
	}


	public void OnCameraBtnClick() {
		Camera.main.GetComponent<CameraDistanceController>().changeCamera();
	}
	public void OnJumpBtnClick() 
	{
		if (!player.GetComponent<RotatePlayerUpDown>().Jump) {
			player.GetComponent<PlayerController>().JumpAttack();
			player.GetComponent<RotatePlayerUpDown>().Jump = true;
			player.GetComponent<RotatePlayerUpDown>().JumpUp = true;
			// Jump runs in steps: Jump and JumpUp are set, JumpUp clears after 0.01 s, and 0.01 s
			// later Jump clears with the splash sound and animator reset. The Jump check blocks a
			// new jump until the sequence ends.
			Invoke("setJumpDown", 0.01f);
		}
	}
	void setJumpDown() 
	{
		player.GetComponent<RotatePlayerUpDown>().JumpUp = false;
		Invoke ("setJumpFalse", 0.01f);
	}
	void setJumpFalse() 
	{
		GameManager.Instance.ChangeState(GameManager.SoundState.JUMPSPLASHSOUND);
		player.GetComponent<RotatePlayerUpDown>().Jump = false;
		player.GetComponent<Animator>().SetBool("IsJump",false);
	}

	// function to follow when challenge is completed
	public void StopTimerOnSuccess() {
		Variables.questSuccessful = true;
		CancelInvoke();
		// The completion board appears 2 s after success.
		Invoke("LoadQuestComplete", 2f);
	}

	// function to load success complete prefeb
	void LoadQuestComplete() {
		GameObject instBoard = (GameObject) Instantiate(Resources.Load("uGUIMenus/QuestComplete"));
		// Expects the prefab's second child to hold a "coins" child whose first child has the Text
		// for the coin amount.
		Transform completePrefebTransform = instBoard.transform.GetChild(1);
		// Rewards are indexed by current challenge area and selected challenge, then added to the
		// saved totals.
		int scoreWon = Constants.CHALLENGE_SCORES[Variables.currentChallengeArea][Variables.selectedChallengeID];
		int coinsWon = Constants.CHALLENGE_COINS[Variables.currentChallengeArea][Variables.selectedChallengeID];
		Transform coinsTransform = completePrefebTransform.FindChild("coins");
		coinsTransform.GetChild(0).gameObject.GetComponent<Text>().text = coinsWon.ToString();
		UserPrefs.totalScore += scoreWon;
		UserPrefs.totalCoins += coinsWon;
		UserPrefs.Save();
		UpdateLabels();
	}



	void decrementTimer() {
		// Example: a 90 s timer sets the flag once fewer than 45 s remain.
		if (UserPrefs.canRecord && challengeTimer < (challengeTimerTotal/2) && !snapshotTaken) {
			snapshotTaken = true;
		}

		// On timeout the timer is cancelled, the challenge list shown, the quest marked failed and
		// the quest-pick panel reopened.
		if (challengeTimer <= 0) {
			snapshotTaken = false;
			CancelInvoke();
			SingletonForScripts<ChallengeManager>.Instance.showChallenges();
			Variables.questSuccessful = false;
			Instantiate(Resources.Load("uGUIMenus/QuestPickPanel"));

			string appAdlevelType = string.Empty;
			if (Variables.currentChallengeArea == 0 || Variables.currentChallengeArea == 1 || Variables.currentChallengeArea == 2 || Variables.currentChallengeArea == 5) {
				appAdlevelType = "Indoor";
			} else {
				appAdlevelType = "Outdoor";
			}
			
			// added for show admob or mopub on level end
			adsStatus++;
			if (adsStatus %2 == 0 && adsStatus != 0)
			AdsManager.Instance.ShowMopubAdOnLevelEnd();
		} else {
			// While paused the tick still fires but the count does not drop, which holds the
			// timer.
			if (!Variables.isPaused) {
				challengeTimer--;
			UpdateTimerText();
			}
		}
		
	}

	// call to reset timer within the level
	public void setChallengeTimer() {
		challengeTimer = Constants.CHALLENGE_TIMER[Variables.currentChallengeArea][Variables.selectedChallengeID]; 
		challengeTimerTotal = challengeTimer;
		// The first tick runs at once, so a 60 s timer shows 0:59 immediately.
		InvokeRepeating("decrementTimer", 0, 1f);
	}

	public void ShowTriggerButton() {
		SetBtnImage();
		triggerButtonPanel.alpha = 1f;
		triggerButtonPanel.interactable = true;
		triggerButtonPanel.blocksRaycasts = true;
	}

	public void HideTriggerButton() {
		triggerButtonPanel.alpha = 0f;
		triggerButtonPanel.interactable = false;
		triggerButtonPanel.blocksRaycasts = false;
	}

	public void OnTriggerPress() {
		// A single press attacks only while the attack button is also held.
		if (isRepeatAttack) {
			if (Variables.isHumanArea || Variables.isEatableFishArea) {
				GameObject.FindWithTag("Player").GetComponent<PlayerController>().GrabAttack();
			} else {
				GameObject.FindWithTag("Player").GetComponent<PlayerController>().BiteAttack();
			}
		}
	}

	public void OnTopButtonDown() {
		player.GetComponent<RotatePlayerUpDown>().rotatePlayerUp();
	}

	public void OnTopButtonUp() {
		player.GetComponent<RotatePlayerUpDown>().idleAnim(1);
	}

	public void OnBottomButtonDown() {
		player.GetComponent<RotatePlayerUpDown>().rotatePlayerDown();
	}

	public void OnBottomButtonUp() {
		player.GetComponent<RotatePlayerUpDown>().idleAnim(0);
	}

	public void OnAttackDown() {
		isRepeatAttack = true;
	}

	public void OnAttackUp() {
		isRepeatAttack = false;
	}

	public void OnGrabClick() {
		// Grab in human or eatable-fish areas, bite everywhere else.
		if (Variables.isHumanArea || Variables.isEatableFishArea) {
			GameObject.FindWithTag("Player").GetComponent<PlayerController>().GrabAttack();
		} else {
			GameObject.FindWithTag("Player").GetComponent<PlayerController>().BiteAttack();
		}
		
	}
	public void OnResetClick(){
		// Reloads the gameplay scene by name, which discards the level state.
		Application.LoadLevel("Killer_Whale_Sim2");
	}
	public void OnPauseClick()
	{
		// Pausing logs through a native bridge, requests an interstitial, switches to the
		// pause-menu state with a click sound, and shows an ad.
		UparpuAndroidBridge.getInstance.log ("OnPauseClick");
		JCSDK.Birdge.JCAndroidBridge.getInstance.requestInterAd ();
		GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.PAUSEMENU);
		AdsManager.Instance.DisplayAd();
	}

	void ShowAd() {
		AdsManager.Instance.ShowMopubAdOnLevelEnd();
	}

	// Timer value display methods
	void UpdateTimerText() {
		int timeValue = challengeTimer;
		//to convert the time in seconds to minutes and seconds separately
		int minutes = timeValue / 60; //returns minutes
		// Example: 75 gives 1 and 15, shown as "1:15"; 65 gives "1:05". Only seconds are
		// zero-padded.
		int seconds = timeValue % 60; //returns seconds
		string minuteText = minutes.ToString();
		string secondsText = seconds.ToString();
		
		if (seconds < 10) { //these values are to add '0' to the dot in order for this to be up to 2 digits
			secondsText = "0" + seconds.ToString();
		}
		//display the minutes and seconds in the form of "01:30" 
		string text = minuteText +":"+ secondsText; 
		// The label is looked up by tag on every tick.
		GameObject.FindWithTag ("lbl_TimeHUD").GetComponent<UnityEngine.UI.Text> ().text = text;
	}

	public void SetBtnImage() {
		string normalSprite = "attack-up";
		string pressedSprite = "attack-p";
		Sprite btnNormal = spriteReferences.GetSprite(normalSprite);
		// Both sprites come from the Referrer set up in Start; the pressed one is applied through
		// a SpriteState.
		Sprite btnPressed = spriteReferences.GetSprite(pressedSprite);
		triggerButton.GetComponent<UnityEngine.UI.Image>().sprite = btnNormal;
		SpriteState spriteState = new SpriteState();
		spriteState.pressedSprite = btnPressed;
		triggerButton.GetComponent<UnityEngine.UI.Button>().spriteState = spriteState; 
	}

	public void StopEverything() {
		// Stops the challenge timer and every other pending Invoke on this component.
		CancelInvoke();
	}


}
