/*
 * Fills a Text with the current level's objective in Awake. Career mode takes the entry at
 * UserPrefs.currentLevel from a built-in table, and any other mode gets a fixed free-mode label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionObjectiveDisplay : MonoBehaviour {

	public Text missionObjective;

    /// <summary>
    /// Field initializers run when the component is created, before Awake. Every entry therefore
    /// holds the same count, row 0 of totalFoodPerLevel for the current level. If that value is 5,
    /// all entries show 5 and differ only in verb and target.
    /// </summary>
    string[] LEVEL_DESCRIPTION = { "追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 人" ,
        "追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 人" ,

		"击败 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 鲨鱼" , 
		"追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 海豚" , 
        "摧毁 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 渔船" ,
		"击败 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 鲸鱼" , 

        "追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 人" ,
		"击败 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 鲨鱼" , 
		"追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 海豚" , 
        "摧毁 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 渔船" , 

        "追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 人" ,
		"击败 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 鲨鱼" , 
        "追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 人" ,
		"击败 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 鲸鱼" , 

		"追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 人" ,
		"捕食 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 海豚" , 
		"追捕 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 人" ,
		"击败 " +Constants.totalFoodPerLevel[0,UserPrefs.currentLevel] +" 鲨鱼" };

	void  Awake () {
	
		if(Variables.currentModeType.Equals(Variables.ModeType.CAREERMODE)) {
			// The table is indexed directly by currentLevel, so its entries must stay in level
			// order.
			missionObjective.text = LEVEL_DESCRIPTION[UserPrefs.currentLevel];
        }
        else{
            missionObjective.text = "自由模式";
        } 
	}

	
}
