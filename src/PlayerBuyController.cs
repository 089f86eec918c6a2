/*
 * Mirrors UserPrefs on a player-selection screen: each button's second child shows when that
 * player is locked, its first child marks the selected playerID, and the buy panel with a price
 * shows only for a locked selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBuyController : MonoBehaviour {

	public GameObject[] playerButtons;
	public GameObject buyPanel;
	public Text playerPrice;
	public Text totalCoins;
	public Text playerUnlockText;
	public Image coinsSprite;
	private string coinsUnlockText;
	private string inAppUnlockText = "Do you want to\npurchase\nall textures\nfor 0.99$?";

	

	// Use this for initialization
	void Start () {
		
		coinsUnlockText = "解锁皮肤\n\t    " + Constants.PLAYER_PRICES [UserPrefs.playerID];
		setButtonsStatus ();
		setBuyPanel ();
		setTotalCoins ();

	}

	public void setButtonsStatus() {

		// playerButtons is indexed by the unlock array's length, so it must hold at least that
		// many buttons.
		for (int i = 0; i < UserPrefs.playerUnlockArray.Length; i++) {

			if (UserPrefs.playerUnlockArray [i]) {

				playerButtons[i].transform.GetChild(1).gameObject.SetActive(false);
				
			} else if(!UserPrefs.playerUnlockArray [i]){
				playerButtons[i].transform.GetChild(1).gameObject.SetActive(true);
				
			}
		}
	}

	public void setBuyPanel() {

		if (UserPrefs.playerUnlockArray [UserPrefs.playerID]) {

			buyPanel.SetActive(false);

		} else {

			// Rebuilds the prompt with the selected player's price, replacing the text set in
			// Start.
			coinsUnlockText = "解锁皮肤\n\n   " + Constants.PLAYER_PRICES [UserPrefs.playerID];

			buyPanel.SetActive (true);

			playerUnlockText.text = coinsUnlockText;

			coinsSprite.enabled = true;
		}

	}

	public void setTotalCoins() {

		totalCoins.text = UserPrefs.totalCoins.ToString ();

	}

	public void setSelectedButton () {

		for (int i = 0; i < UserPrefs.playerUnlockArray.Length; i++) {

			// Only the button at index playerID shows its first child; an out-of-range playerID
			// leaves none shown.
			if(UserPrefs.playerID == i) {

				playerButtons[i].transform.GetChild(0).gameObject.SetActive(true);

			} else {

				playerButtons[i].transform.GetChild(0).gameObject.SetActive(false);

			}

		}

	}
}
