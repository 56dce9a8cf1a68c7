using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoSingleton<SoundManager> {
	public List<AudioClip> clips = new List<AudioClip>();
	
	public override void Init(){
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Plays the clip of that name once, if sounds are on.
	/// </summary>
	public void Play(string clipName){
		if(!MonoSingleton<PersistentDataManager>.Instance.Sounds){
			return;
		}
		foreach(AudioClip c in clips){
			if(c.name == clipName){
				audio.PlayOneShot(c);
				return;
			}
		}
		Debug.LogWarning("No such sound " + clipName + " @ " + name);
	}
}
