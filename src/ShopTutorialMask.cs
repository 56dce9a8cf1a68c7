/*
 * Shown only after the tutorial; each frame it shows the start-game prompt while HealthLevel is
 * above zero and the buy-upgrade prompt otherwise.
 */
using UnityEngine;

public class ShopTutorialMask : MonoBehaviour {
	
	public GameObject buyUpgrade;
	public GameObject startGame;
	
	void Start()
	{
		if (!MonoSingleton<PersistentDataManager>.Instance.ComingFromTutorial)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if (MonoSingleton<PersistentDataManager>.Instance.HealthLevel>0)
		{
			startGame.SetActive(true);
			buyUpgrade.SetActive(false);
		}
		else
		{
			buyUpgrade.SetActive(true);
			startGame.SetActive(false);
		}
	}
	
}
