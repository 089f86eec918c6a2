using System.Collections;
using UnityEngine;

public class MenuManager : SingeltonBase<MenuManager> {
	// The menu scene's screens in order; the first is active, the others inactive.
	public GameObject[] menus;
	public bool isVehicleMenuPresent;
	int currentMenu;

	void Awake() {
		// The menu scene's own MenuManager, which holds its screens, takes over from a kept one.
		instance = this;
	}

	public void SwitchNextMenu() {
		ShowMenu(currentMenu + 1);
	}

	public void SwitchPreviousMenu() {
		ShowMenu(currentMenu - 1);
	}

	void ShowMenu(int index) {
		menus[currentMenu].SetActive(false);
		currentMenu = Mathf.Clamp(index, 0, menus.Length - 1);
		menus[currentMenu].SetActive(true);
	}

	// The wait runs on this kept object, so it outlives the panel that started the coroutine.
	public IEnumerator LoadScene(float delay) {
		Invoke("LoadGamePlay", delay);
		yield break;
	}

	void LoadGamePlay() {
		GameManager.Instance.ChangeState(GameManager.SoundState.NONE, GameManager.GameState.GAMEPLAY);
		Application.LoadLevel("Killer_Whale_Sim2");
	}
}
