/*
 * Spawns a random prefab from Objects at regular random intervals, placing it as a child of a
 * random spawn point under this object. The delay is drawn between MinSpawnRate and MaxSpawnRate.
 */
using UnityEngine;
using System.Collections.Generic;

public enum ObjectType {
	KETCHUP,
	MUSTARD,
	ONION,
	SAUSAGE,
}

public class ObjectSpawnManager : MonoBehaviour {

	public GameObject[] Objects;
	public float MinSpawnRate = 2f;
	public float MaxSpawnRate = 8f;

	float _spawnTimer;
	public List<Transform> _spawnPoints = new List<Transform>();

	void Start () {

		for(int i = 0; i < transform.childCount; i++) {

			_spawnPoints.Add(transform.GetChild(i));
		}

		_spawnTimer = Random.Range(MinSpawnRate, MaxSpawnRate);
	}
	
	void Update () {
		_spawnTimer -= Time.deltaTime;

		if(_spawnTimer <= 0) {
			int spawnIdx = Random.Range(0, _spawnPoints.Count);
			int objectIdx = Random.Range(0, Objects.Length);


			// A spawn point that already holds an object is skipped for that round, but the timer
			// still resets, so the round produces nothing.
			if(_spawnPoints[spawnIdx].childCount == 0) {
				GameObject go = Instantiate(Objects[objectIdx], _spawnPoints[spawnIdx].transform.position, Quaternion.identity) as GameObject;
				go.transform.SetParent(_spawnPoints[spawnIdx].transform);
			}

			



			_spawnTimer = Random.Range(MinSpawnRate, MaxSpawnRate);
		}
	}
}
