/*
 * Plain holder for an enemy's name, position and rotation.
 */
using UnityEngine;

public class EnemyBO {
	public string enemyName;
	public Vector3 enemyPosition;
	public Quaternion enemyRotation;

	public EnemyBO() {
	}

	public EnemyBO(string name) {
		enemyName = name;
	}
}
