/*
 * Makes a challenge-area object bob up and down and opens the quest-pick panel when the player
 * enters it. Awake maps the object's name to an area ID (ChallengeArea1–5 give 0–4, ChallengeArea9
 * gives 9, any other name keeps 0). Entering stores that ID in Variables.areaID and loads the
 * panel from Resources. Leaving schedules its removal 2.5 s later.
 */
using UnityEngine;

public class ChallengeAreasController : MonoBehaviour {
	const string challengeArea1 = "ChallengeArea1";
	const string challengeArea2 = "ChallengeArea2";
	const string challengeArea3 = "ChallengeArea3";
	const string challengeArea4 = "ChallengeArea4";
	const string challengeArea5 = "ChallengeArea5";
	const string challengeArea9 = "ChallengeArea9";
	const string questPickPanel = "uGUIMenus/QuestPickPanel";
	Transform challengeTransform;
	float translationFactor;
	float oscillationAmplitude;
	int areaID;

	// Use this for initialization
	void Awake () {
		challengeTransform = transform;
		
		oscillationAmplitude = 0.001f;
		translationFactor = 2f;


		if (gameObject.name.Equals(challengeArea1)) {
			areaID = 0;
		} else if(gameObject.name.Equals(challengeArea2)) {
			areaID = 1;
		} else if(gameObject.name.Equals(challengeArea3)) {
			areaID = 2;
		} else if(gameObject.name.Equals(challengeArea4)) {
			areaID = 3;
		} else if (gameObject.name.Equals(challengeArea5)) {
			areaID = 4;
		} else if (gameObject.name.Equals(challengeArea9)) {
			areaID = 9;
		}
	}
	void LateUpdate() {
		// Moves by a small cosine-shaped step each frame, so the object drifts up and down with a
		// period of about 3.14 s (2π / 2).
		challengeTransform.Translate(0, oscillationAmplitude * Mathf.Cos(Time.time * translationFactor), 0);
	}

	void OnTriggerEnter(Collider obj) {
		// Only one panel at a time, and none while a challenge is running.
		if (obj.CompareTag("Player") && GameObject.FindWithTag("QuestPickPanel") == null && Variables.isChallengeOn == false) {
			Variables.areaID = areaID;
			Instantiate(Resources.Load(questPickPanel));
		}
	}

	void OnTriggerExit(Collider obj) {
		// Fires for any collider that leaves, not only the player.
		Invoke("DestroyPanel", 2.5f);
	}

	void DestroyPanel() {
		GameObject questPickPanel = GameObject.FindWithTag("QuestPickPanel");
		if (questPickPanel != null) {
			Destroy(questPickPanel);
			// Frees assets that the destroyed panel had loaded.
			Resources.UnloadUnusedAssets();
		}
	}
}
