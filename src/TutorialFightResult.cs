/*
 * Reports a kill to the tutorial while the root's enemy mob has no health.
 */
using UnityEngine;

public class TutorialFightResult : MonoBehaviour {
	
	void Update()
	{
		if (transform.root.GetComponentInChildren<EnemyMob>().Health<=0)
		{
			MonoSingleton<InteractiveTutorial>.Instance.EnemyKilled = true;
		}
	}
	
}
