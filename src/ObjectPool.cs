using UnityEngine;

/// <summary>
/// Hands out copies of prefabs. A returned object is destroyed rather than kept for reuse, so
/// callers waiting for it to become null see that, and no mob comes back with spent health.
/// </summary>
public class ObjectPool : MonoSingleton<ObjectPool> {
	
	/// <summary>
	/// An active copy named as the prefab, so kill quests and unlocked-enemy popups can match it by
	/// name.
	/// </summary>
	public GameObject Take(GameObject prefab){
		GameObject go = Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		go.SetActive(true);
		return go;
	}
	
	public void Return(GameObject go){
		Destroy(go);
	}
}
