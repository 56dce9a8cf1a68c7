using UnityEngine;

/// <summary>
/// One zone: its length, the gate (end tile) that closes it and the zone that follows. The gate is
/// taken from the pool when ThemeManager reaches the end of the theme; once the player's mob reaches
/// the gate the theme asks ThemeManager for the change.
/// </summary>
public class Theme : MonoBehaviour {
	public Theme nextZone;
	public bool finalTheme;
	public bool spawnAfterFirstRound = true;
	public float themeLength = 30;
	public GameObject endTile;
	
	/// <summary>
	/// Background layers; each follows the camera by its fraction of the camera's travel.
	/// </summary>
	public GameObjectFloatPair[] parallaxLayers = new GameObjectFloatPair[0];
	
	GameObject gate;
	bool endTileSpawned = false;
	bool changeRequested = false;
	float lastCameraX;
	
	void Awake(){
		lastCameraX = Camera.main.transform.position.x;
	}
	
	void Start(){
		if(finalTheme){
			MonoSingleton<PersistentDataManager>.Instance.FinalThemeSpawned = true;
		}
	}
	
	void Update(){
		Mob playerMob = MonoSingleton<MovementManager>.Instance.PlayerMob;
		if(endTileSpawned && !changeRequested && playerMob != null && playerMob.transform.position.x >= EndTileX){
			changeRequested = true;
			MonoSingleton<ThemeManager>.Instance.ChangeTheme();
		}
	}
	
	public void Parallax(){
		float travel = Camera.main.transform.position.x - lastCameraX;
		lastCameraX = Camera.main.transform.position.x;
		foreach(GameObjectFloatPair layer in parallaxLayers){
			layer.gameObject.transform.Translate(travel * layer.floatValue, 0, 0);
		}
	}
	
	/// <summary>
	/// Places the gate at x = offset, stops this theme's spawning and prepares its boss, if it has
	/// one, for unlocking.
	/// </summary>
	public void EndOfTheme(float offset){
		gate = MonoSingleton<ObjectPool>.Instance.Take(endTile);
		Vector3 p = gate.transform.position;
		p.x = offset;
		gate.transform.position = p;
		endTileSpawned = true;
		
		SpawnManager spawner = GetComponent<SpawnManager>();
		spawner.enabled = false;
		GameObject boss = spawner.GetUnlockableEnemy();
		MonoSingleton<PersistentDataManager>.Instance.PrepareBossUnlock(boss != null ? boss.name : string.Empty);
	}
	
	public float GetEndTileSizeX(){
		return VisibilityHelper.GetXSize(endTile);
	}
	
	public void BashGate(){
		gate.animation.Play();
	}
	
	public void ExitGate(){
		MonoSingleton<PersistentDataManager>.Instance.ZoneChanges++;
	}
	
	public void ResetPosition(float x){
		transform.Translate(-x, 0, 0);
		if(gate != null){
			gate.transform.Translate(-x, 0, 0);
		}
		lastCameraX -= x;
		MonoSingleton<ThemeManager>.Instance.LastChangeOffset -= x;
	}
	
	public void DestroyTheme(){
		Destroy(gate);
		Destroy(gameObject);
	}
	
	public Theme NextZone{
		get{ return nextZone; }
	}
	
	public bool FinalTheme{
		get{ return finalTheme; }
	}
	
	public bool SpawnAfterFirstRound{
		get{ return spawnAfterFirstRound; }
	}
	
	public float ThemeLength{
		get{ return themeLength; }
	}
	
	public float MinRageToComplete{
		get{ return MonoSingleton<GameManager>.Instance.GetRequiredRageForGate(); }
	}
	
	public bool EndTileSpawned{
		get{ return endTileSpawned; }
	}
	
	public float EndTileX{
		get{ return gate.transform.position.x; }
	}
}
