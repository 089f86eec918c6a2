/*
 * Points a hint arrow at a challenge target chosen from the scene's objects. Start caches the
 * arrow tagged "AlignedArrow", the MeshRenderer on its first child (hidden at first) and the
 * player. EnableHintArrow rescans every GameObject, picks a target by the name in
 * Constants.ARROW_TARGETS for the current area and challenge, and shows the renderer. LateUpdate
 * turns the arrow toward that target each frame while it is visible, and HideArrow hides it again;
 * Variables.hintActive follows the shown or hidden state.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ArrowDirectionController : MonoBehaviour {

	GameObject arrow;
	GameObject[] allObjects;
	/// <summary>
	/// Keyed by distance from the player; the sorted dictionary orders keys ascending, so its first
	/// entry is the nearest match.
	/// </summary>
	SortedDictionary<float, GameObject> targets;
	GameObject currTarget;
	MeshRenderer arrowRend;
	GameObject player;

	void Start() {
		arrow = GameObject.FindWithTag("AlignedArrow");		
		if (arrow != null) {
			arrowRend = arrow.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();
			arrowRend.enabled = false;
		}
		targets = new SortedDictionary<float, GameObject>();
		allObjects = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		player = GameObject.FindWithTag("Player");
	}

	void LateUpdate() {
		// Runs after every Update, so the arrow faces where the target ended up this frame.
		if (arrow != null && arrowRend.enabled && currTarget != null) {
			arrow.transform.LookAt(currTarget.transform.position);
		}
	}

	public void EnableHintArrow() {
		// when the GameObject is in passive state
		if (arrow == null) {
			arrow = GameObject.FindWithTag("AlignedArrow");
			arrowRend = arrow.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();
		}
		
		// when the GameObject is in passive state
		if (player == null) {
			player = GameObject.FindWithTag("Player");	
		}

		Variables.hintActive = true;
		// to support fish feeding challenge
		allObjects = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		// Fetching quests collect every object with the target name and take the nearest; other
		// quests take the first object named either the target name or its "(Clone)" form, the
		// name an instantiated copy gets.
		if (isFetchingQuest()) {
			targets.Clear();
			foreach (GameObject go in allObjects) {
				if (go != null && go.name.Equals(Constants.ARROW_TARGETS[Variables.areaID][Variables.selectedChallengeID])) {
					targets.Add(Vector3.Distance(player.transform.position, go.transform.position), go);
				}
			}

			if (targets != null && targets.Count > 0) {
				// Example: matches at distances 4.2 and 9.0 give the object at 4.2.
				currTarget = targets.First().Value;
			}
		} else {
			foreach (GameObject go in allObjects) {
				if (go != null) {
					string goName = Constants.ARROW_TARGETS[Variables.areaID][Variables.selectedChallengeID];
					string clonedGoName = goName + "(Clone)";
					if (go.name.Equals(goName) || go.name.Equals(clonedGoName)) {
						currTarget = go;
						break;
					}
				}
			}
		}
		arrowRend.enabled = true;
	}

	public void HideArrow() {
		// when the GameObject is in passive state
		if (arrow == null) {
			arrow = GameObject.FindWithTag("AlignedArrow");
			arrowRend = arrow.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();
		}
		Variables.hintActive = false;
		arrowRend = arrow.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();
		arrowRend.enabled = false;
	}

	public void UpdateArrowTarget() {
		if (Variables.areaID == 5 && Variables.selectedChallengeID >= 0 && Variables.selectedChallengeID <= 3) {
		}
	}

	/// <summary>
	/// True for areas 0–3 with challenges 0–4, and for area 5 only with challenge 4; area 5 with
	/// challenge 3 returns false.
	/// </summary>
	private bool isFetchingQuest() {
		if ((Variables.areaID >= 0 && Variables.areaID <= 3 && Variables.selectedChallengeID >= 0 && Variables.selectedChallengeID <= 4) || (Variables.areaID == 5 && Variables.selectedChallengeID == 4)) {
			return true;
		}
		return false;
	}
}
