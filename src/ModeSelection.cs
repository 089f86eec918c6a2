/*
 * Mode selection menu. Free mode opens once the first entry of unlockLevelsArrays is above 6;
 * below that, a video-ad confirmation prompt is instantiated. Career mode logs an event, sets the
 * mode and advances the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSelection : MonoBehaviour {

    public Image freemode_lock_image;

	void Awake() {

        // Same threshold as onFreeModeBtnClick: 7 or more hides the lock image, and 6 or less
        // keeps it.
        if(UserPrefs.unlockLevelsArrays[0] > 6) {
            freemode_lock_image.enabled = false;
        }
    }

    void Update()
    {

    }
        
    public void onFreeModeBtnClick() {

        if(UserPrefs.unlockLevelsArrays[0] > 6) {
            Variables.currentModeType = Variables.ModeType.FREEMODE;
            SingletonForScripts<RewardManager>.Instance.unlockFreeMode();
        } else {
            Instantiate(Resources.Load ("uGUIMenus/VideoAdConfirmation"));
        }
    }
    
	public void onCareerModeBtnClick() {            
        SingeltonBase<GAManager>.Instance.LogDesignEvent("ModeSelection:CareerMode");
        Variables.currentModeType = Variables.ModeType.CAREERMODE;
        SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
	}

    public void onBackBtnClick() {
        SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();
    }
}
