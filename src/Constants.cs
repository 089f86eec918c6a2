/// <summary>
/// Holds static game data: the current level type, the target count and description of each level,
/// the tutorial step texts, the player prices and the per-area challenge tables. currentLevelType
/// can change, and it is read while the scene is built to choose which creatures are placed, and by
/// Radar to choose which tag to search.
/// </summary>
public static class Constants {
	public enum LevelType { HUMAN_KILLING, ANIMAL_KILLING, DOLPHIN_EATING, BOAT_DESTRUCTION, KILLING }

	/// <summary>
	/// BuildGameplay and Radar read it, so it must be set before the scene loads.
	/// </summary>
	public static LevelType currentLevelType = LevelType.HUMAN_KILLING;

	// [episode - 1, level]: the targets of each career level.
	public static int[,] totalFoodPerLevel = {
		{ 3, 4, 1, 3, 2, 1, 5, 2, 4, 3, 5, 3, 5, 1, 5, 4, 5, 3 },
		{ 4, 5, 2, 4, 3, 1, 5, 3, 5, 4, 5, 4, 5, 2, 5, 5, 5, 4 }
	};

	/// <summary>
	/// Eighteen texts, as many as totalFoodPerLevel has columns.
	/// </summary>
	public static string[] LEVEL_DESCRIPTION = {
		"吃掉海滩边的游泳者", "追捕逃跑的一家人", "击败鲨鱼", "捕食海豚", "跳上渔船把它摧毁", "击败虎鲸",
		"干掉周围的游泳者", "消灭大白鲨", "捕食海豚", "摧毁新来的渔船", "教训深海潜水员", "击败鲨鱼群",
		"赶走人类", "击败抢食的虎鲸", "吃掉游泳者", "捕食海豚", "赶走人类", "消灭剩下的大白鲨"
	};

	// By tutorial step.
	public static string[] TUTORIAL_DESCRIPTION = {
		"用摇杆游动", "游向海滩边的游泳者", "按攻击键把他吃掉", "做得好！吃掉其余的人"
	};

	/// <summary>
	/// Four prices, matching the four default entries of UserPrefs.playerUnlockArray; the first
	/// costs 0.
	/// </summary>
	public static int[] PLAYER_PRICES = { 0, 500, 1000, 2000 };

	// Rows by areaID (0 to 5 and 9), five challenges a row.
	public static string[][] ARROW_TARGETS = {
		new string[] { "TropicalFish", "Dolphin", "Male", "Female", "Shark" },
		new string[] { "Dolphin", "TropicalFish", "Female", "Male", "JellyFish" },
		new string[] { "Male", "Female", "TropicalFish", "Dolphin", "Shark" },
		new string[] { "Shark", "JellyFish", "Dolphin", "TropicalFish", "Male" },
		new string[] { "Boat", "Shark", "Male", "Dolphin", "JellyFish" },
		new string[] { "Female", "Male", "Shark", "Boat", "TropicalFish" },
		new string[] { "TropicalFish", "Dolphin", "Male", "Female", "Shark" },
		new string[] { "TropicalFish", "Dolphin", "Male", "Female", "Shark" },
		new string[] { "TropicalFish", "Dolphin", "Male", "Female", "Shark" },
		new string[] { "Boat", "Shark", "Dolphin", "Male", "JellyFish" }
	};

	/// <summary>
	/// This table and the two below have ARROW_TARGETS' shape of ten rows of five, so one row and
	/// one column pick a challenge's target, score, coins and timer. Example: row 1, column 2 gives
	/// a Female target worth 220 points and 22 coins, with 90 seconds.
	/// </summary>
	public static int[][] CHALLENGE_SCORES = {
		new int[] { 100, 150, 200, 250, 300 },
		new int[] { 120, 170, 220, 270, 320 },
		new int[] { 140, 190, 240, 290, 340 },
		new int[] { 160, 210, 260, 310, 360 },
		new int[] { 180, 230, 280, 330, 380 },
		new int[] { 200, 250, 300, 350, 400 },
		new int[] { 100, 150, 200, 250, 300 },
		new int[] { 100, 150, 200, 250, 300 },
		new int[] { 100, 150, 200, 250, 300 },
		new int[] { 250, 300, 350, 400, 500 }
	};

	public static int[][] CHALLENGE_COINS = {
		new int[] { 10, 15, 20, 25, 30 },
		new int[] { 12, 17, 22, 27, 32 },
		new int[] { 14, 19, 24, 29, 34 },
		new int[] { 16, 21, 26, 31, 36 },
		new int[] { 18, 23, 28, 33, 38 },
		new int[] { 20, 25, 30, 35, 40 },
		new int[] { 10, 15, 20, 25, 30 },
		new int[] { 10, 15, 20, 25, 30 },
		new int[] { 10, 15, 20, 25, 30 },
		new int[] { 25, 30, 35, 40, 50 }
	};

	// Seconds.
	public static int[][] CHALLENGE_TIMER = {
		new int[] { 60, 75, 90, 105, 120 },
		new int[] { 60, 75, 90, 105, 120 },
		new int[] { 75, 90, 90, 105, 120 },
		new int[] { 75, 90, 105, 105, 120 },
		new int[] { 90, 90, 105, 120, 120 },
		new int[] { 60, 60, 75, 90, 120 },
		new int[] { 60, 75, 90, 105, 120 },
		new int[] { 60, 75, 90, 105, 120 },
		new int[] { 60, 75, 90, 105, 120 },
		new int[] { 90, 105, 105, 120, 120 }
	};
}
