/*
 * Runs the buttons of a rate-us prompt. Each button carries its own instance, and BtnOnClick
 * branches on that object's name. Later and cancel log an analytics event, make the level-complete
 * panel visible again and destroy the prompt. Yes and the star buttons set neverRateUs and
 * schedule RateUs half a second later. RateUs records and saves the rating, opens the store page
 * chosen by isAmazonBuild and removes the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelRateUsListener : MonoBehaviour {

    GameObject starsPanel;

    void Start () {
        // Cached once in Start; star clicks use this panel instead of searching the scene again.
        starsPanel = GameObject.FindWithTag("StarsPanel");
        // Only the instance on btn_Never enables the background, so it is not enabled once for
        // every button.
        if (gameObject.name.Equals("btn_Never"))
            SingeltonBase<SubMenuManager>.Instance.EnableBackground();
    }

    public void BtnOnClick(){

        if(name.Equals("btn_Never")) { 

            // When no level-complete panel exists, the check skips the reset. Otherwise alpha 1
            // makes the panel visible again.
            if(GameObject.FindGameObjectWithTag("LevelComplete")) {
                GameObject.FindGameObjectWithTag("LevelComplete").GetComponent<CanvasGroup>().alpha =1;
            }
            
            SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Later");

            Destroy(GameObject.FindWithTag("RateUs")); 

        } else if(name.Equals("btn_Cancel")) { 

            if(GameObject.FindGameObjectWithTag("LevelComplete")) {
                GameObject.FindGameObjectWithTag("LevelComplete").GetComponent<CanvasGroup>().alpha =1;
            }

            SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Cancel");

            Destroy(GameObject.FindWithTag("RateUs")); 

        } else if(name.Equals("btn_Yes")) {
            // Invoke calls RateUs by its method name, so renaming RateUs would make this call
            // quietly do nothing.
            Invoke("RateUs", 0.5f);
            Variables.neverRateUs =true;
        } else {
            string myName = name;
            // The last character of the button name is its star number. For a name ending in 3,
            // toggles Image1 to Image3 are switched on.
            int pressedButton = ((int) Char.GetNumericValue(myName[myName.Length-1]));

            for(int num =1; num <=pressedButton; num++ ) {
                string currentImage = "Image" + num.ToString();

                starsPanel.transform.FindChild(currentImage).gameObject.GetComponent<Toggle>().isOn = true;
            }
            Invoke("RateUs", 0.5f);
            Variables.neverRateUs =true;
        } 
    }

    void RateUs(){
        SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Rate");

        // The flag is saved before the store page opens.
        UserPrefs.isRatesUS = true;
        
        UserPrefs.Save();
        
        if(UserPrefs.isAmazonBuild) {
            Application.OpenURL ("amzn://apps/android?p=com.brilaro.ultimate.ocean.predator");
        } else {
            Application.OpenURL("market://details?id=com.brilaro.ultimate.ocean.predator");
        }
        
        if(GameObject.FindGameObjectWithTag("LevelComplete")) {
            GameObject.FindGameObjectWithTag("LevelComplete").GetComponent<CanvasGroup>().alpha =1;
        }
        
        Destroy(GameObject.FindWithTag("RateUs")); 
        
        Resources.UnloadUnusedAssets();
    }
    
    void sendRateUsCall()  {
        Debug.Log("sendRateUsCall");
        Application.OpenURL("market://details?id=com.brilaro.ultimate.ocean.predator");
    }
}
