using UnityEngine;

public class PauseMenu : MonoSingleton<PauseMenu> {
	bool gamePaused = false;
	
	/// <summary>
	/// Pauses or resumes; on resume MovementManager ignores the touch that resumed.
	/// </summary>
	void OnMouseDown(){
		MonoSingleton<SoundManager>.Instance.Play("Button");
		gamePaused = !gamePaused;
		if(gamePaused){
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1;
			MonoSingleton<MovementManager>.Instance.ComingFromPause = true;
		}
	}
	
	public bool GamePaused{
		get{ return gamePaused; }
	}
}
