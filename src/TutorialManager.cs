using UnityEngine;

public class TutorialManager : SingletonForScripts<TutorialManager> {
	public enum TutorialType { AttackTutorial, AttackBtnTutorial, BoatAttackTutorial }

	// Indexed by TutorialType, set in the scene.
	public GameObject[] panels;
	GameObject currentPanel;

	public GameObject GetPanel(TutorialType type) {
		return panels[(int)type];
	}

	public void ShowTutorialPanel(GameObject panel) {
		currentPanel = panel;
		panel.SetActive(true);
	}

	public void HideTutorialPanel() {
		if (currentPanel)
			currentPanel.SetActive(false);
	}

	// Starts step 1 of the level 0 tutorial; HumanController moves it to steps 2 and 3.
	public void SetTutorialManager() {
		if (Variables.allowTutorial && !UserPrefs.isTutorialFinished && UserPrefs.currentLevel == 0 &&
			Variables.currentModeType == Variables.ModeType.CAREERMODE) {
			Variables.currentTutorial = 1;
			EventHandler hud = GameObject.FindWithTag("Hud").GetComponent<EventHandler>();
			hud.SetNewTutorialDescription(1);
			hud.ToggleTutorialPanel(1);
		}
	}
}
