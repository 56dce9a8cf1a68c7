using UnityEngine;

public class PauseInfoOK : MonoBehaviour {
	
	/// <summary>
	/// Dismisses the popup this button sits on and lets time run again. After game over the next
	/// unlocked enemy, or the countdown, follows.
	/// </summary>
	void OnMouseDown(){
		MonoSingleton<SoundManager>.Instance.Play("Button");
		Time.timeScale = 1;
		MonoSingleton<ObjectPool>.Instance.Return(transform.parent.gameObject);
		if(!MonoSingleton<GameManager>.Instance.Running){
			MonoSingleton<GameManager>.Instance.PlayerSawUnlockedEnemy();
		}
	}
}
