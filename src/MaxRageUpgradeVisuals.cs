/*
 * Shows only the child whose position matches the saved max-rage upgrade level. If the level is at
 * or beyond the child count, every child is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaxRageUpgradeVisuals : MonoBehaviour {
	List<GameObject> visuals = new List<GameObject>();
	
	void Start(){
		// Children are gathered in hierarchy order, which decides which index stands for which
		// level.
		foreach(Transform t in transform){
			visuals.Add(t.gameObject);
		}
		
		for (int i = 0; i < visuals.Count; i++) {
			if(i == MonoSingleton<PersistentDataManager>.Instance.MaxRageLevel){
				visuals[i].SetActive(true);
			}else{
				visuals[i].SetActive(false);
			}
		}
	
	}
}
