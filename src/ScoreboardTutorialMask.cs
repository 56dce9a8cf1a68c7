/*
 * Hides this object unless the player has just come from the tutorial.
 */
using UnityEngine;

public class ScoreboardTutorialMask : MonoBehaviour {
	
	void Start()
	{
		if (!MonoSingleton<PersistentDataManager>.Instance.ComingFromTutorial)
		{
			this.gameObject.SetActive(false);
		}
	}
	
}
