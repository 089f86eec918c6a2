/*
 * Plays the game's sound through four AudioSources made on Awake: looping music, one shared effect
 * source, and looping run and low-health sources. Effects and loops start only while
 * UserPrefs.isSound is set. Music follows UserPrefs.isMusic through its mute flag, and UnMuteSound
 * applies both prefs again.
 */
using UnityEngine;

public class SoundManager : SingeltonBase<SoundManager> {
	AudioSource musicSource, effectSource, runSource, healthSource;
	// Clips are art; these are blank placeholders named after their sound.
	AudioClip[] nonLivingClips = { Clip("BoatHit") };
	AudioClip[] humanClips = { Clip("Human1"), Clip("Human2") };
	AudioClip[] otherClips = { Clip("LevelFail"), Clip("LevelComplete") };
	AudioClip dolphinClip = Clip("Dolphin");
	AudioClip clickClip = Clip("ButtonClick");
	AudioClip jumpClip = Clip("JumpSplash");
	AudioClip playerAttackClip = Clip("PlayerAttack");
	AudioClip preyAttackClip = Clip("PreyAttack");

	void Awake() {
		musicSource = NewSource("GamePlayMusic", true);
		effectSource = NewSource("Effect", false);
		runSource = NewSource("Run", true);
		healthSource = NewSource("LowHealth", true);
		UnMuteSound();
	}

	static AudioClip Clip(string clipName) {
		AudioClip clip = new AudioClip();
		clip.name = clipName;
		return clip;
	}

	AudioSource NewSource(string clipName, bool loop) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = Clip(clipName);
		source.loop = loop;
		return source;
	}

	/// <summary>
	/// All effects share one source, so a new effect replaces the clip of one still playing.
	/// </summary>
	void PlayEffect(AudioClip clip) {
		if (UserPrefs.isSound) {
			effectSource.clip = clip;
			effectSource.Play();
		}
	}

	/// <summary>
	/// Play is skipped while the loop is already playing, so calling this every frame keeps the
	/// loop going without restarting it.
	/// </summary>
	void PlayLoop(AudioSource source) {
		if (UserPrefs.isSound && !source.isPlaying)
			source.Play();
	}

	/// <summary>
	/// The music source is left alone; it is muted separately.
	/// </summary>
	void MuteSounds(bool mute) {
		effectSource.mute = mute;
		runSource.mute = mute;
		healthSource.mute = mute;
	}

	/// <summary>
	/// The index must fall inside the clip array: only 0 here, 0 or 1 for the human and other
	/// sounds.
	/// </summary>
	public void playNonLivingSound(int index) {
		PlayEffect(nonLivingClips[index]);
	}

	public void playDolphinSound() {
		PlayEffect(dolphinClip);
	}

	public void playHumanSound(int index) {
		PlayEffect(humanClips[index]);
	}

	public void playOtherSound(int index) {
		PlayEffect(otherClips[index]);
	}

	public void playRunSound() {
		PlayLoop(runSource);
	}

	public void stopRunSound() {
		runSource.Stop();
	}

	public void playHealthSound() {
		PlayLoop(healthSource);
	}

	public void stopHealthSound() {
		healthSource.Stop();
	}

	public void setGameLevelSounds(GameManager.SoundState soundState) {
		switch (soundState) {
			case GameManager.SoundState.BUTTONCLICKSOUND: PlayEffect(clickClip); break;
			case GameManager.SoundState.JUMPSPLASHSOUND: PlayEffect(jumpClip); break;
			case GameManager.SoundState.PLAYERATTACKSOUND: PlayEffect(playerAttackClip); break;
			case GameManager.SoundState.PREYATTACKSOUND: PlayEffect(preyAttackClip); break;
			// Music is not gated by isSound. It takes its mute flag from isMusic and starts only
			// if it is not already playing.
			case GameManager.SoundState.GAMEPLAYSOUND:
				musicSource.mute = !UserPrefs.isMusic;
				if (!musicSource.isPlaying)
					musicSource.Play();
				break;
			case GameManager.SoundState.MUTESOUND: MuteSounds(true); break;
			case GameManager.SoundState.UNMUTESOUND: MuteSounds(false); break;
			case GameManager.SoundState.MUTEMUSIC: musicSource.mute = true; break;
			case GameManager.SoundState.UNMUTEMUSIC: musicSource.mute = false; break;
		}
	}

	public void MuteMusic() {
		musicSource.mute = true;
	}

	// Silences the music and the run and health loops; effects (the panels' jingles) still play.
	public void muteMusicExceptEffectSource() {
		musicSource.mute = true;
		runSource.mute = true;
		healthSource.mute = true;
	}

	/// <summary>
	/// Awake calls this so the sources start with the saved prefs.
	/// </summary>
	public void UnMuteSound() {
		musicSource.mute = !UserPrefs.isMusic;
		MuteSounds(!UserPrefs.isSound);
	}
}
