/*
 * Keeps the player's look in sync each frame. It shows the health pieces the current health allows
 * and the objects for the current stance, and it runs the god-mode visuals. ActivateGodVisuals
 * turns the god stance on and arms an outro, and SetVisuals plays that outro once GodMode turns
 * false. Also plays death clones, battle particles and attack animations on request.
 */
using UnityEngine;

public class MobVisuals : MonoBehaviour {
	public ParticleSystem battle;
	
	public GameObject death;
	public FloatMinMaxPair deathSpeedMinMax = new FloatMinMaxPair(0.2f, 1f);
	
	public GameObjectFloatPair[] healthVisuals;
	public GameObject[] stanceA;
	public GameObject[] stanceB;
	
	int oldHealth;
	
	int currentFlag;
	
	public GameObject[] godStance;
	public GameObject godOutro;
	bool showGodOutro; //on next update, show outro (so that alpha is 0)
	
	float godOutroTimer;
	
	// Use this for initialization
	void Start () {
		oldHealth = MonoSingleton<MovementManager>.Instance.PlayerMob.Health;
	}
	
	void SetVisuals(){
		oldHealth = MonoSingleton<MovementManager>.Instance.PlayerMob.Health;
		foreach(GameObjectFloatPair p in healthVisuals){
			// A piece stays visible while health is at or above its threshold.
			if (MonoSingleton<MovementManager>.Instance.PlayerMob.Health < p.floatValue)
			{
				p.gameObject.SetActive(false);
			}
			else{
				p.gameObject.SetActive(true);
				EnableRenderer(p.gameObject);
			}
		}
		
		if(!GetComponent<PlayerMob>().GodMode){
			
			// The outro only plays if ActivateGodVisuals armed it during god mode. It then runs
			// for one clip length before it is hidden.
			if(showGodOutro){
				godOutroTimer = godOutro.animation.clip.length;
				showGodOutro = false;
				godOutro.SetActive(true);
				godOutro.animation.Play();
				godOutro.renderer.enabled = true;
			}
		
			foreach(GameObject g in godStance){
				g.SetActive(false);
			}
		}
		
		// The timer keeps counting down every frame, and the outro object is hidden once the timer
		// is below zero.
		if (godOutroTimer < 0)
		{
			godOutro.SetActive(false);
		}else{
			godOutroTimer-=Time.deltaTime;
		}
		
		//if mob is in stance A ...
		if (transform.root.GetComponent<PlayerMob>().Stance == Collidable.StanceType.A)
		{
			foreach(GameObject g in stanceA){
				g.SetActive(true);
				EnableRenderer(g);
			}
			foreach(GameObject g in stanceB){
				g.SetActive(false);
			}
		}else{
			foreach(GameObject g in stanceB){
				g.SetActive(true);
				EnableRenderer(g);
			}
			foreach(GameObject g in stanceA){
				g.SetActive(false);
			}
		}
	}
	
	public void ActivateGodVisuals(){
		if(GetComponent<PlayerMob>().GodMode){
			// Arming the outro here lets it play on the first frame after god mode ends.
			showGodOutro = true;
			foreach(GameObject g in godStance){
				g.SetActive(true);
			}
			godOutro.SetActive(false);
		}
	}
	
	public void PlayDeath(){
		GameObject obj = Instantiate(death) as GameObject;
		obj.transform.position = death.transform.position;
		obj.transform.parent = this.transform;
		obj.SetActive(true);
		
		// Random.Range on ints excludes the upper bound, so rand picks one of the clip indices.
		// Every clip gets a random speed, and the clip at that index is played; with no match the
		// default clip plays.
		int rand = Random.Range(0, obj.animation.GetClipCount());
		int cnt = 0;
		
		string animToPlay = obj.animation.clip.name;
		foreach (AnimationState state in obj.animation)
        {
			if(cnt == rand){
            	animToPlay = state.clip.name;
			}
			state.speed = Random.Range(deathSpeedMinMax.min, deathSpeedMinMax.max);
			cnt++;
        }
		
		obj.animation.Play(animToPlay);
	}
	
	void EnableRenderer(GameObject g)
	{
		if(g.renderer){
			g.renderer.enabled = true;
		}
		Renderer[] rr = g.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rr){
			r.enabled = true;
		}
	}
	
	public void BattleFX(){
		// The first call only activates the particle object, and later calls replay the system.
		if (battle.gameObject.activeInHierarchy == false)
        {
            battle.gameObject.SetActive(true);
        }
        else
        {
            battle.Play();
        }
	}
	
	public void AttackAnim()
	{
		foreach (GameObject g in stanceA)
		{
			// Only active stance objects that have an Animation component attack, and each plays
			// its own sound.
			if (g.animation != null && g.activeInHierarchy)
			{
				g.animation.Play("LeaderStanceAAttack");
				MonoSingleton<SoundManager>.Instance.Play("Hammer");
			}
		}
		foreach (GameObject g in stanceB)
		{
			if (g.animation != null && g.activeInHierarchy)
			{
				g.animation.Play("LeaderStanceBAttack");
				MonoSingleton<SoundManager>.Instance.Play("Shield");
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		SetVisuals();
	}
}
