/*
 * Swaps this spawner for a pooled mob at the same position, then destroys the spawner's whole root
 * object.
 */
using UnityEngine;

public class SpawnMob : MonoBehaviour {
	public GameObject spawn;
	
	public void Spawn(){
		GameObject go = MonoSingleton<ObjectPool>.Instance.Take(spawn);
		go.transform.position = transform.position;
		Destroy(transform.root.gameObject);
	}
}
