/*
 * After a delay, finds the mission targets by the tag that matches the level type and shows the
 * Arrow3D marker of the one nearest the player.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
	public void StartSearch(float delay)
	{
		Invoke("Search", delay);
	}

	// Shows the Arrow3D of the mission target nearest to the player.
	void Search()
	{
		string targetTag = "Human";
		if (Constants.currentLevelType == Constants.LevelType.ANIMAL_KILLING)
			targetTag = "Enemy";
		else if (Constants.currentLevelType == Constants.LevelType.DOLPHIN_EATING)
			targetTag = "EatableDolphin";
		else if (Constants.currentLevelType == Constants.LevelType.BOAT_DESTRUCTION)
			targetTag = "boat";

		Vector3 playerPosition = GameObject.FindWithTag("Player").transform.position;
		Transform nearestArrow = null;
		float min = float.MaxValue;
		foreach (GameObject target in GameObject.FindGameObjectsWithTag(targetTag))
		{
			Transform arrow = target.transform.FindChild("Arrow3D");
			float distance = Vector3.Distance(playerPosition, target.transform.position);
			// Targets without an Arrow3D child are skipped, and if none qualifies nothing is
			// shown. Arrows already shown are never hidden here.
			if (arrow && distance < min)
			{
				min = distance;
				nearestArrow = arrow;
			}
		}
		if (nearestArrow)
			nearestArrow.gameObject.SetActive(true);
	}
}
