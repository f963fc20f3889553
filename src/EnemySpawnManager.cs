/*
 * Spawns a random enemy prefab at a random child of this object and sets the player as its target.
 * It waits a random delay between MinSpawnInterval and MaxSpawnInterval before each spawn, then
 * picks a new delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawnManager : MonoBehaviour {

	public float MinSpawnInterval = 2f;
	public float MaxSpawnInterval = 5f;

	public Enemy[] Enemies;
	public Player PlayerObject;

	float _spawnTimer;
	List<Transform> _spawnpoints = new List<Transform>();

	void Start() {
		_spawnTimer = Random.Range(MinSpawnInterval, MaxSpawnInterval);

		// Initialise drop-off spawn points
		for(int i = 0; i < transform.childCount; i++) {

			// Children are read once in Start, so spawn points added later are never used.
			_spawnpoints.Add(transform.GetChild(i));
		}
	}

	void Update() {

		_spawnTimer -= Time.deltaTime;

		if(_spawnTimer <= 0f) {

			Spawn();

			_spawnTimer = Random.Range(MinSpawnInterval, MaxSpawnInterval);
		}
	}

	void Spawn() {

		int spawnIdx = Random.Range(0, _spawnpoints.Count);
		int enemyIdx = Random.Range(0, Enemies.Length);

		Enemy instance = Instantiate(Enemies[enemyIdx], _spawnpoints[spawnIdx].transform.position, Quaternion.identity) as Enemy;
		instance.SetTarget(PlayerObject);
	}
}
