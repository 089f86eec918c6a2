/*
 * Drives a settings panel where each toggle carries this script and BtnOnClick picks an action by
 * the object's name. Start caches the music and sound buttons and a ReferenceScript that supplies
 * the icon sprites. On the SoundToggle instance, Start also sets both icons from UserPrefs. Each
 * Set method flips one UserPrefs flag, swaps the matching icon, sends GameManager the matching
 * mute or unmute state and saves the prefs. Close destroys the panel and hands GameManager its
 * previous game state.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSettingsListener : MonoBehaviour {

    GameObject btnMusic;

    GameObject btnSound;
    
    ReferenceScript references;

    void Start(){
        btnMusic = GameObject.FindWithTag("btnMusic");
        btnSound = GameObject.FindWithTag("btnSound");
        
        // The Referrer prefab is loaded from Resources only when no object with that tag exists.
        // Later instances find it by tag and reuse it.
        if(GameObject.FindWithTag("Referrer") == null ) {
            GameObject reference =(GameObject)Instantiate(Resources.Load("Referrer"));          
            references =reference.GetComponent<ReferenceScript>();
        } else {
            references = GameObject.FindWithTag("Referrer").GetComponent<ReferenceScript>();
        }

        // Only the SoundToggle instance enables the background and sets the sound and music icons.
        // This runs once per panel, not once per button.
        if(gameObject.name.Equals("SoundToggle")) {
            SingeltonBase<SubMenuManager>.Instance.EnableBackground();

            if(!UserPrefs.isSound) {
                btnSound.GetComponent<Image>().sprite = references.GetSprite("sound-off");
            } else {
                btnSound.GetComponent<Image>().sprite = references.GetSprite("sound-on");
            }
            btnMusic.GetComponent<Image>().sprite = references.GetSprite(UserPrefs.isMusic ? "music-on" : "music-off");
        }
    }

    public void BtnOnClick() {

        if(name.Equals("SoundToggle")) {
            // Every toggle requests the click sound before its setting changes.
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SetSound();
        } else if(name.Equals("MusicToggle")) {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SetMusic();
        } else if(name.Equals("RecordingToggle")) {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SetRecording();
        }
        else if(name.Equals("btn_Cancel")) {
            Close();
        }
    }

    public void SetSound() {

        // The flag is flipped. True becomes false with the sound-off icon and MUTESOUND; false
        // becomes true with sound-on and UNMUTESOUND. The save after the branch covers both cases.
        if(UserPrefs.isSound) {
            UserPrefs.isSound = false;

            Sprite spr = references.GetSprite("sound-off");
        
            btnSound.GetComponent<Image>().sprite =spr;

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTESOUND);
        } else {
            UserPrefs.isSound = true;

            Sprite spr = references.GetSprite("sound-on");
        
            btnSound.GetComponent<Image>().sprite =spr;

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND);
        }

        UserPrefs.Save();
    }

    public void SetMusic() {

        // Same pattern as SetSound: the flag, the music icon and MUTEMUSIC or UNMUTEMUSIC change
        // together, then the prefs are saved.
        if(UserPrefs.isMusic) {
            UserPrefs.isMusic = false;

            btnMusic.GetComponent<Image>().sprite = references.GetSprite("music-off");

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTEMUSIC);
        } else {
            UserPrefs.isMusic = true;
            btnMusic.GetComponent<Image>().sprite = references.GetSprite("music-on");

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.UNMUTEMUSIC);
        }

        UserPrefs.Save();
    }

    public void SetRecording() {

        // Only the flag is flipped and saved; no icon or GameManager state changes here.
        if(UserPrefs.recordEnabled) {
            UserPrefs.recordEnabled = false;
        } else {
            UserPrefs.recordEnabled = true;
        }

        UserPrefs.Save();
    }

    public void Close() {
        // The panel is found by tag, so any instance inside it can close it.
        Destroy(GameObject.FindWithTag("LevelSettings"));
        
        Resources.UnloadUnusedAssets();
        
        // Passing GetPreviousGameState sends GameManager back to the state it recorded as
        // previous.
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,SingeltonBase<GameManager>.Instance.GetPreviousGameState());
    }
}
