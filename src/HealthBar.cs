/*
 * Shows the player's health as icons: at start one silhouette is shown per health level, and each
 * frame the icon row is redrawn only when the player mob's health differs from the last value
 * drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealthBar : MonoBehaviour {
	
	public List<GameObject> hpIcons;
	public List<GameObject> hpSilhouettes;
	
	private int oldHP;
	
	void Start()
	{
		int livesCount = MonoSingleton<PersistentDataManager>.Instance.HealthLevel-1;
		foreach (GameObject hp in hpSilhouettes)
		{
			// Index i is shown when i <= level-1, so a level of 3 shows silhouettes 0 to 2.
			if (hpSilhouettes.IndexOf(hp)<=livesCount)
			{
				hp.SetActive(true);
			}
			else
			{
				hp.SetActive(false);
			}
		}
	}
	
	void Update()
	{
		if (oldHP != MonoSingleton<MovementManager>.Instance.PlayerMob.Health)
		{
			int hp = MonoSingleton<MovementManager>.Instance.PlayerMob.Health-1;
			foreach (GameObject mlibhp in hpIcons)
			{
				if (hpIcons.IndexOf(mlibhp)<=hp)
				{
					mlibhp.SetActive(true);
				}
				else
				{
					mlibhp.SetActive(false);
				}
			}
			oldHP = MonoSingleton<MovementManager>.Instance.PlayerMob.Health;
			if (MonoSingleton<MovementManager>.Instance.PlayerMob.Health<=0)
			{
				foreach (GameObject h in hpSilhouettes)
				{
					h.SetActive(false);
				}
			}
		}
	}
}
