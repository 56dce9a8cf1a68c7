using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on each theme. While enabled it takes a random spawnable from the pool each time the
/// camera has moved spawnDistance, just past the right screen edge in a random lane.
/// </summary>
public class SpawnManager : MonoSingleton<SpawnManager> {
	public List<GameObject> spawnables = new List<GameObject>();
	public float spawnDistance = 3;
	public GameObject unlockableEnemy;
	
	float lastSpawnX;
	
	void Start(){
		lastSpawnX = Camera.main.transform.position.x;
	}
	
	void Update(){
		if(spawnables.Count > 0 && Camera.main.transform.position.x - lastSpawnX >= spawnDistance){
			lastSpawnX = Camera.main.transform.position.x;
			GameObject go = MonoSingleton<ObjectPool>.Instance.Take(spawnables[Random.Range(0, spawnables.Count)]);
			Vector3 p = go.transform.position;
			p.x = VisibilityHelper.StillInvisiblePos(go);
			p.y = Random.Range(MonoSingleton<MovementManager>.Instance.MinDepth, MonoSingleton<MovementManager>.Instance.MaxDepth);
			go.transform.position = p;
		}
	}
	
	public GameObject GetUnlockableEnemy(){
		return unlockableEnemy;
	}
}
