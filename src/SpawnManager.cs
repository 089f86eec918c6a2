using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Free mode: each enemy that dies comes back where it spawned respawnDelay seconds later.
/// </summary>
public class SpawnManager : MonoBehaviour
{
	public GameObject[] enemyPrefabs;
	public float respawnDelay = 10f;
	List<EnemyBO> deadEnemies = new List<EnemyBO>();

	public void saveEnemyTransform(EnemyBO enemy)
	{
		deadEnemies.Add(enemy);
		Invoke("Respawn", respawnDelay);
	}

	void Respawn()
	{
		EnemyBO enemy = deadEnemies[0];
		deadEnemies.RemoveAt(0);
		string prefabName = enemy.enemyName.Replace("(Clone)", "");
		foreach (GameObject prefab in enemyPrefabs)
		{
			if (prefab.name == prefabName)
			{
				Instantiate(prefab, enemy.enemyPosition, enemy.enemyRotation);
				return;
			}
		}
	}
}
