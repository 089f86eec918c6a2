using UnityEngine;

public class SubMenuManager : SingeltonBase<SubMenuManager> {
	// The dimmed background behind sub-menus, set in the scene.
	public GameObject background;

	void Awake() {
		instance = this;
	}

	public void EnableBackground() {
		if (background)
			background.SetActive(true);
	}
}
