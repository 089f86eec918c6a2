/*
 * Runs a star rating prompt where each star button carries this script. A click shows filled stars
 * and hides empty stars up to the button's own number. Half a second later RateUs logs the rating,
 * opens a store page, destroys the prompt and moves GameManager to LEVELCOMPLETE.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RateUsContoller : MonoBehaviour {

    GameObject filledStarsPanel;

    GameObject emptyStarsPanel;

    void Start () {
        filledStarsPanel = GameObject.Find("FilledStars");
        emptyStarsPanel = GameObject.Find("EmptyStars");
    }
    
    void Update () {
    
    }

    public void BtnOnClick(){
        string myName = name;
        // The last character of the name is the star number. For a name ending in 4, Image1 to
        // Image4 are shown in FilledStars and hidden in EmptyStars. A non-digit yields -1, which
        // changes no star.
        int pressedButton = ((int) Char.GetNumericValue(myName[myName.Length-1]));

        for(int num =1; num <=pressedButton; num++ ) {
            string currentImage = "Image" + num.ToString();
            filledStarsPanel.transform.FindChild(currentImage).gameObject.SetActive(true);
        }

        for(int num =1; num <=pressedButton; num++ ) {
            string currentImage = "Image" + num.ToString();
            emptyStarsPanel.transform.FindChild(currentImage).gameObject.SetActive(false);
        }

        // The half-second delay keeps the changed stars on screen before RateUs destroys the
        // prompt.
        Invoke("RateUs", 0.5f);

        Variables.neverRateUs =true;
    }

    void RateUs(){
        SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Rate");

        if(UserPrefs.isAmazonBuild) {
            Application.OpenURL ("amzn://apps/android?p=com.brilaro.ultimate.ocean.predator");
        } else {
            Application.OpenURL("market://details?id=com.brilaro.ultimate.ocean.predator");
        }

        UserPrefs.isRatesUS = true;
        
        Destroy(GameObject.FindWithTag("RateUs")); 
        Resources.UnloadUnusedAssets();

        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.LEVELCOMPLETE);
    }

    void sendRateUsCall()  {
        Debug.Log("sendRateUsCall");
        Application.OpenURL("market://details?id=com.brilaro.ultimate.ocean.predator");
    }
}
