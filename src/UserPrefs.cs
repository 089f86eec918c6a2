/*
 * Keeps the player's progress and settings in static fields. The static constructor loads them
 * from PlayerPrefs on first use, and Save writes them back under the same keys. Each array is
 * stored one key per element, and each bool is stored as 1 or 0.
 */
using UnityEngine;

public static class UserPrefs {
	public static int currentLevel, currentEpisode, playerID, totalCoins, totalScore;
	public static int[] unlockLevelsArrays;
	public static bool[] episodeUnlockArray, playerUnlockArray;
	public static bool isSound, isMusic, recordEnabled, canRecord, isTutorialFinished;
	public static bool isFirstTimeBiteMove, isFirstTimeGrabMove, isFirstTimeLevelOne, isRatesUS;
	public static bool isAmazonBuild = false;

	static UserPrefs() {
		Load();
	}

	public static void Load() {
		currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
		currentEpisode = PlayerPrefs.GetInt("currentEpisode", 1);
		playerID = PlayerPrefs.GetInt("playerID", 0);
		totalCoins = PlayerPrefs.GetInt("totalCoins", 0);
		totalScore = PlayerPrefs.GetInt("totalScore", 0);
		// The defaults fix the lengths: two level-unlock counts, two episode flags and four player
		// flags, with only the first flag true.
		unlockLevelsArrays = GetInts("unlockLevelsArrays", 1, 1);
		episodeUnlockArray = GetBools("episodeUnlockArray", true, false);
		playerUnlockArray = GetBools("playerUnlockArray", true, false, false, false);
		isSound = GetBool("isSound", true);
		isMusic = GetBool("isMusic", true);
		recordEnabled = GetBool("recordEnabled", false);
		canRecord = GetBool("canRecord", false);
		isTutorialFinished = GetBool("isTutorialFinished", false);
		isFirstTimeBiteMove = GetBool("isFirstTimeBiteMove", true);
		isFirstTimeGrabMove = GetBool("isFirstTimeGrabMove", true);
		isFirstTimeLevelOne = GetBool("isFirstTimeLevelOne", true);
		isRatesUS = GetBool("isRatesUS", false);
	}

	public static void Save() {
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetInt("currentEpisode", currentEpisode);
		PlayerPrefs.SetInt("playerID", playerID);
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.SetInt("totalScore", totalScore);
		// Save writes as many elements as an array holds, but Load reads back only the default
		// length, so an element past that length is never read.
		for (int i = 0; i < unlockLevelsArrays.Length; i++)
			PlayerPrefs.SetInt("unlockLevelsArrays" + i, unlockLevelsArrays[i]);
		SetBools("episodeUnlockArray", episodeUnlockArray);
		SetBools("playerUnlockArray", playerUnlockArray);
		SetBool("isSound", isSound);
		SetBool("isMusic", isMusic);
		SetBool("recordEnabled", recordEnabled);
		SetBool("canRecord", canRecord);
		SetBool("isTutorialFinished", isTutorialFinished);
		SetBool("isFirstTimeBiteMove", isFirstTimeBiteMove);
		SetBool("isFirstTimeGrabMove", isFirstTimeGrabMove);
		SetBool("isFirstTimeLevelOne", isFirstTimeLevelOne);
		SetBool("isRatesUS", isRatesUS);
		// PlayerPrefs.Save writes the set values out to storage.
		PlayerPrefs.Save();
	}

	// Arrays are kept one key per element ("playerUnlockArray0", ...); the defaults give the length.
	static int[] GetInts(string key, params int[] values) {
		for (int i = 0; i < values.Length; i++)
			values[i] = PlayerPrefs.GetInt(key + i, values[i]);
		return values;
	}

	static bool[] GetBools(string key, params bool[] values) {
		for (int i = 0; i < values.Length; i++)
			values[i] = GetBool(key + i, values[i]);
		return values;
	}

	static bool GetBool(string key, bool defaultValue) {
		// Any stored value other than 1 reads as false.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	static void SetBools(string key, bool[] values) {
		for (int i = 0; i < values.Length; i++)
			SetBool(key + i, values[i]);
	}

	static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
