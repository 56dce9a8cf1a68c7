/*
 * Loads scenes behind an optional loading popup and is kept across scene changes so it stays
 * available.
 */
using UnityEngine;

public class LoadingManager : MonoSingleton<LoadingManager>
{
	public GameObject loadingPopup;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void LoadLevelAsync(string level)
	{
		if(loadingPopup != null)
		{
	        GameObject loadPopup = (GameObject)Instantiate(loadingPopup);
	        loadPopup.transform.position = Camera.main.transform.position;
			loadPopup.transform.parent = Camera.main.transform;
		}

		// The Level and Tutorial scenes load the next scene synchronously; every other scene loads
		// it asynchronously.
		if(Application.loadedLevelName != "Level" && Application.loadedLevelName != "Tutorial")
			Application.LoadLevelAsync(level);
		else
			Application.LoadLevel (level);
		
	}

	public void QuitApp()
	{
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}
}
