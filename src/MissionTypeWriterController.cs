/*
 * Types a level briefing into a Text one character at a time. Start picks the career entry for
 * UserPrefs.currentLevel, or a fixed free-mode line in other modes. Dismissing the screen allows
 * the tutorial, resets the camera, requests an ad and destroys the level-start object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionTypeWriterController : MonoBehaviour {

	[SerializeField]
	private Text levelPrintText;

	string[] LEVEL_DESCRIPTION = { "凯莉在海滩边游泳\n 在她逃跑前抓住她！" , 

		"也不要放过她的家人\n 快点，别让他们跑掉！",
        
        "与鲨鱼搏斗\n在被杀之前先干掉它",

		"海豚是美味的晚餐\n吃吧！",

        "跳到船上把它们摧毁",

		"鲸鱼在这里，击败一个\n警告他们所有！",

		"周围游泳的人太多了\n干掉他们！",

		"消灭大白鲨，征服海洋！",

		"你饿了，海豚也在这里",

		"他们带着新船回来了\n摧毁他们！",

		"深海潜水员正在探索\n你的领地。教训他们！",

		"让这些粘糊糊的鲨鱼\n尝一尝你的凶猛！",

		"赶走人类\n占领海洋吧！",

		"虎鲸正在吃你的猎物\n干掉他，因为怪物不共享！",

		"大海里满是游泳者\n你知道该怎么做！",

		"他们说海豚很有趣\n但你知道它们很好吃。",

		"赶走人类！！！",

		"还记得大白鲨吗？剩下的\n很少了，杀了他们来统治海洋！"};

	void Start(){
		string levelText = null;

		if(Variables.currentModeType.Equals(Variables.ModeType.CAREERMODE)) {
			// Indexed directly by currentLevel, so the briefings must stay in level order.
			levelText = LEVEL_DESCRIPTION[UserPrefs.currentLevel];
        }
        else{
            levelText = "Free Mode.\nKill to your hearts content.";
        }

		StartCoroutine(TypeWriter(levelText));
	} 

	IEnumerator TypeWriter(string stringlevelText) {
        
		int index =0;
		string text = string.Empty;
        
		// Each pass adds one character and waits 0.04 seconds. A 50-character briefing takes about
		// 2 seconds to complete.
		while (index < stringlevelText.Length)  { 
            text += stringlevelText[index++];
            levelPrintText.text = text;
            yield return new WaitForSeconds(.04f);
        }
    }

	public void OnBtnCancel() { 
		Variables.allowTutorial = true;
		SingletonForScripts<TutorialManager>.Instance.SetTutorialManager();
		SingletonForScripts<CameraPositionController>.Instance.ResetCamera(); 

		SingeltonBase<AdsManager>.Instance.RequestForMopubAd();  

		Destroy(GameObject.FindGameObjectWithTag("LevelStart"));
	}   
}
