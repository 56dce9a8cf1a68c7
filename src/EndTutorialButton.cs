/*
 * Plays the button sound, flags a return from the tutorial, then ends the game as a user cancel.
 */
using UnityEngine;

public class EndTutorialButton : MonoBehaviour {

	void OnMouseDown () {
		MonoSingleton<SoundManager>.Instance.Play("Button");
		
		MonoSingleton<PersistentDataManager>.Instance.ComingFromTutorial = true;
		MonoSingleton<GameManager>.Instance.GameOver(GameManager.GameOverType.UserCancel);
	}
}
