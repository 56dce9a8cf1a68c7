/*
 * Plays the clip named by hurtSound through SoundManager on request.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public string hurtSound = "Hurt";
	
	public void PlayHurtSound(){
		MonoSingleton<SoundManager>.Instance.Play(hurtSound);
	}
}
