/*
 * On click, plays the button sound and calls MoneyShop's Restore.
 */
using UnityEngine;

public class RestoreButton : MonoBehaviour {

	void OnMouseDown() 
	{
		SoundManager.Instance.Play("Button");
		MoneyShop.Instance.Restore();
	}
}
