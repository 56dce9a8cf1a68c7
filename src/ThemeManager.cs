/*
 * Singleton that places level themes (zones) one after another along x and chooses which comes
 * next. Start applies the saved start theme and spawns it. Update runs parallax and, once the
 * camera is within the current theme's end tile of NextChangeOffset, tells the theme to end, only
 * once per theme. ChangeTheme advances the offset, picks the next theme and spawns it, destroying
 * the old one. A chained NextZone comes first; otherwise themes are taken in list order, skipping
 * final themes once one has spawned. After the list runs out, picks are random for the rest of the
 * session.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThemeManager : MonoSingleton<ThemeManager> {
	public List<Theme> themes;
	int idx = 0;
	Theme currentTheme;
	bool prepareThemeChange = false;
	float lastChangeOffset;
	bool useNextZone = false;
	bool useRandomTheme = false;

	void Start(){
		// StartTheme counts from 1 and 0 means no choice; StartTheme 3 gives idx 2.
		if(MonoSingleton<PersistentDataManager>.Instance.StartTheme>0 && MonoSingleton<PersistentDataManager>.Instance.StartTheme - 1 >= idx){
			idx = MonoSingleton<PersistentDataManager>.Instance.StartTheme - 1;
		}
		
		InstantiateTheme();
	}
	
	void InstantiateTheme(){
		Theme next = null;
		if(currentTheme != null){
			// NextZone is read before the current theme is destroyed.
			next = CurrentTheme.NextZone;
			currentTheme.DestroyTheme();
		}
		if(useNextZone && next != null){
			currentTheme = Instantiate(next) as Theme;
		}else{
			currentTheme = Instantiate(themes[idx]) as Theme;
		}
		// Instantiate appends "(Clone)", seven characters, so trimming leaves the plain name for
		// the zone info.
		currentTheme.name = currentTheme.name.Substring(0, currentTheme.name.Length-7);
		MonoSingleton<GameManager>.Instance.ShowNewZoneInfo(currentTheme.name);
	}
	
	void Update(){
		currentTheme.Parallax();
		// prepareThemeChange stops EndOfTheme from being called every frame until ChangeTheme
		// clears it.
		if(!prepareThemeChange){
			if(Camera.main.transform.position.x >= NextChangeOffset - CurrentTheme.GetEndTileSizeX())
				{
					prepareThemeChange = true;
					currentTheme.EndOfTheme(NextChangeOffset);
				}
		}
	}

	void RepositionGameToOrigin(){
		// Past x 50000, the player, theme and camera are all shifted back by the camera's x. The
		// end portal is recalculated before the camera is set to 0.
		if(Camera.main.transform.position.x > 50000)
		{
			Vector3 cameraPosition = Camera.main.transform.position;
			GameObject player = MonoSingleton<MovementManager>.Instance.PlayerMob.gameObject;
			Vector3 position = player.transform.position;
			position.x -= cameraPosition.x;
			player.transform.position = position;
			currentTheme.ResetPosition(cameraPosition.x);
			MonoSingleton<MovementManager>.Instance.CalcEndPortalX();
			cameraPosition.x = 0;
			Camera.main.transform.position = cameraPosition;
		}
	}
	
	public void ChangeTheme() {
		MonoSingleton<MovementManager>.Instance.ChangeTheme();
		RepositionGameToOrigin();
		prepareThemeChange = false;
		// Saving the old end before spawning makes the next NextChangeOffset add the new theme's
		// length. Example: 0 plus 300 gives 300, then 300 plus the next length.
		lastChangeOffset = NextChangeOffset;
		useNextZone = false;
		if(CurrentTheme.NextZone == null){
			if(!useRandomTheme){
				// Final themes are skipped once PersistentDataManager reports one has spawned.
				idx++;
				while(idx < themes.Count && (MonoSingleton<PersistentDataManager>.Instance.FinalThemeSpawned &&
					themes[idx].FinalTheme)){
					idx++;
					if(idx >= themes.Count) break;
				}
			
				if(idx >= themes.Count){
					useRandomTheme = true;
				}
			}
			
			if(useRandomTheme){
				GetRandomIndex();
			}
		}else{
			useNextZone = true;
		}
		InstantiateTheme();
		MonoSingleton<SpawnManager>.Instance.enabled = true;
	}
	
	/// <summary>
	/// Every call marks Vallhalla reached and raises difficulty by one. It then tries up to 101
	/// random picks for a theme allowed after the first round, avoiding final themes once one has
	/// spawned. On the last try it takes the first eligible theme in list order.
	/// </summary>
	private void GetRandomIndex(){
		MonoSingleton<PersistentDataManager>.Instance.VallhallaReached = true;
		MonoSingleton<GameManager>.Instance.DifficultyLevel++;
			//random index
		int maxIterations = 100;
		for (int i = 0; i <= maxIterations; i++) {
			idx = Random.Range(0, themes.Count);
			if (themes[idx].SpawnAfterFirstRound) {
				if(MonoSingleton<PersistentDataManager>.Instance.FinalThemeSpawned) {
					if(!themes[idx].FinalTheme)
						break;
				}
				else {
					break;
				}
			}
			if (i == maxIterations) {
				for (int j = 0; j < themes.Count; j++) {
					if(themes[j].SpawnAfterFirstRound)
					{
					if(MonoSingleton<PersistentDataManager>.Instance.FinalThemeSpawned)
					{
					if(!themes[j].FinalTheme)
					{
						idx = j;
						break;
					}
					}
					else
					{
						idx = j;
						break;
					}
					}
				}
			}
		}
		
	}

	public Theme CurrentTheme
	{
		get
		{
			return currentTheme;
		}
	}
	
	public float NextChangeOffset
	{
		get
		{
			// World x at which the current theme ends.
			return LastChangeOffset + CurrentTheme.ThemeLength;
		}
	}
	
	public float LastChangeOffset{
		get{return lastChangeOffset;}
		set{lastChangeOffset = value;}
	}
}

/// <summary>
/// Small serializable holders that let the inspector edit pairs of values in lists; they hold data
/// only.
/// </summary>
[System.Serializable]
public class FloatFloatThemeSoundPair
{
	public float float1Value;
	public float float2Value;
	public Theme theme;
	public PlayRandomSound sound;
}

[System.Serializable]
public class FloatMinMaxPair{
	public float min;
	public float max;

	public FloatMinMaxPair(float mi, float ma){
		min = mi;
		max = ma;
	}
}

[System.Serializable]
public class GameObjectColorPair{
	public GameObject gameObject;
	public Color color;
}

[System.Serializable]
public class GameObjectFloatPair{
	public GameObject gameObject;
	public float floatValue;
}

[System.Serializable]
public class GameObjectGameObjectPair{
	public GameObject gameObject1;
	public GameObject gameObject2;
}

[System.Serializable]
public class GameObjectStringPair{
	public string stringValue;
	public GameObject gameObject;
}
