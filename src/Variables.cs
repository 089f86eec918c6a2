/// <summary>
/// Holds the game's shared state as static fields that any script reads and writes. Reset clears
/// the per-level counters and flags, including tutorial and challenge state, but keeps the mode,
/// mission count, area and challenge IDs and the rate and skip flags, so these carry over between
/// levels unless set elsewhere.
/// </summary>
public static class Variables {
	public enum ModeType { CAREERMODE, FREEMODE }

	public static ModeType currentModeType = ModeType.CAREERMODE;
	// Starts at the target of career level 0, the level the defaults point at.
	public static int currentMissionCount = Constants.totalFoodPerLevel[0, 0];
	public static int killCount, currentTutorial, areaID, selectedChallengeID;
	public static bool isDead, levelFail, isLevelComplete, isPaused;
	public static bool isHumanArea, isEatableFishArea, isVerticalNavigation;
	public static bool isPlayerHealthBarShowing, isEnemyHealthBarShowing;
	public static bool allowTutorial, isChallengeOn, questSuccessful, hintActive;
	public static bool neverRateUs, isLevelSkippedFromGameplay;

	// The challenge that runs is the area the player entered.
	public static int currentChallengeArea {
		// Shares storage with areaID, so writing either name changes both.
		get { return areaID; }
		set { areaID = value; }
	}

	public static void Reset() {
		killCount = 0;
		isDead = false;
		levelFail = false;
		isLevelComplete = false;
		isPaused = false;
		isHumanArea = false;
		isEatableFishArea = false;
		isVerticalNavigation = false;
		isPlayerHealthBarShowing = false;
		isEnemyHealthBarShowing = false;
		currentTutorial = 0;
		allowTutorial = false;
		isChallengeOn = false;
		questSuccessful = false;
		hintActive = false;
	}
}
