/*
 * Player version of Mob that adds god mode, a heal effect, blinking and death handling. God mode
 * starts in IncreaseGodMode when rage is full and the GodBar reaches 1. Update then counts it down
 * while draining the bar, and it ends with the rage boost off and the bar reset. HandleDefeat
 * layers player reactions on top of the base hit logic and decides between surviving at 1 health
 * and a game over.
 */
using UnityEngine;

[RequireComponent(typeof(MobVisuals))]
public class PlayerMob : Mob {	
	bool godMode = false;
	int godModeCounter = 0;
	float godModeTimer;
	
	public GameObject ingvarDeath;
	public GameObject hurtIngvar;
	GameObject ingvar;
	
	public int startHealth = 1;

	public GameObject godFlash;
	public float godFlashSloMo = 0.5f; //means slow motion, with 0.5xv (half speed)
	
	public GameObject healEffect;
	bool showHealEffect = false;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		ingvar = GetComponentInChildren<Collidable>().gameObject;
		SetHealth(startHealth);
		// Clamped to 0..1 because it is used as Time.timeScale when god mode begins.
		godFlashSloMo = Mathf.Clamp01(godFlashSloMo);
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
		//cooldown for god mode
		if (godMode) {
			// The end check comes before this frame's drain, so god mode lasts until the timer has
			// gone below zero.
			if (godModeTimer < 0)
			{
				MonoSingleton<GuiManager>.Instance.SetGodMode(false);
				godMode = false; 
				
				MonoSingleton<MovementManager>.Instance.RageBoost(false);
				MonoSingleton<GodBar>.Instance.Init();
			}

			float step = Time.deltaTime;
			MonoSingleton<GodBar>.Instance.DecreaseLike(godModeTimer, step);
			
			godModeTimer -= step;
		}else if (MonoSingleton<MovementManager>.Instance.Rage != MonoSingleton<MovementManager>.Instance.MaxRage){
			MonoSingleton<GodBar>.Instance.Init();
		}
		
		//show hurt blinking
		if (isHurt)
		{
			// While hurt, renderers toggle every 0.05 seconds when blinking is enabled; Mob.Update
			// restores them afterwards.
			if (blinkTimer < 0)
			{
				if(MonoSingleton<CollisionManager>.Instance.blinkWhenHit)
				ChangeRenderStatus();
				blinkTimer = 0.05f;
			}
			blinkTimer -= Time.deltaTime;
		}
		
		if (showHealEffect && !healEffect.animation.isPlaying)
		{
			showHealEffect = false;
			healEffect.SetActive(false);
		}
	}
	
	public override void IncreaseHealth(int amount){
		int oldHealth = this.Health;
		base.IncreaseHealth(amount);
		// The effect only plays if the cap let health actually change and no effect is already
		// running.
		if (oldHealth != this.Health && !showHealEffect)
		{
			healEffect.SetActive(true);
			foreach(Renderer r in healEffect.GetComponentsInChildren<Renderer>()){
				r.enabled = true;
			}
			healEffect.animation.Play();
			showHealEffect = true;
		}
	}
	
	public override bool HandleDefeat (int damage)
	{
		int oldHealth = Health;
		
		if(!godMode && 
		   base.HandleDefeat(damage)){
			
			// Replaces the recovery time the base class just set with the player's own value.
			isHurtTimer = MonoSingleton<CollisionManager>.Instance.IngvarsTimeToRecover;
			MonoSingleton<GuiManager>.Instance.ShowHealthLootMessage(LootMessage.LootMessageType.PlayerDamage, damage);
				
			MonoSingleton<MovementManager>.Instance.DecreaseRage();		

			if (Camera.main.GetComponent<CameraShake>().ShakeOnPlayerHit)
			{
				Camera.main.GetComponent<CameraShake>().SmallShake();
			}
			
			ingvar.animation.Play("LeaderHurt");
			
			MonoSingleton<QuestManager>.Instance.PlayerWasHit();
			
			MonoSingleton<GodBar>.Instance.Init();
			
			GetComponent<MobVisuals>().BattleFX();
			//on death, show dying hamsters
			if (health > 1)
			{
				for (int i = 0; i < oldHealth - Health; i++) {
					transform.root.GetComponent<MobVisuals>().PlayDeath();
				}
			}
			if (health <= 0)
			{
				if (MonoSingleton<Cheats>.Instance.DontDie)
				{
					oldHealth = 2;
				}
				
				// A hit that would kill from above 1 health leaves the player at 1: health 3
				// taking 4 drops to 1. Only a hit taken at 1 health ends the game. The DontDie
				// cheat forces the survive branch.
				if (oldHealth > 1)
				{
					SetHealth(1);
				}else{
					GameObject dIngvar = Instantiate(ingvarDeath) as GameObject;
					dIngvar.transform.position = ingvarDeath.transform.position;
					dIngvar.SetActive(true);
					MonoSingleton<ObjectPool>.Instance.Return(this.gameObject);
					MonoSingleton<GameManager>.Instance.GameOver(GameManager.GameOverType.MobReachedZero);
				}
			}
			
			return true;
		}else{
			return false;
		}
	}
	
	public void EnemyDefeated(int inflictedDamage){
		// Rage rises for every defeated enemy, but god-bar charge only builds once the upgrade is
		// unlocked and the player is not hurt.
		MonoSingleton<MovementManager>.Instance.IncreaseRage(inflictedDamage);
		this.GetComponent<MobVisuals>().BattleFX();
		
		if (MonoSingleton<PersistentDataManager>.Instance.MaxRageLevel > 0 && !isHurt)
		{
			IncreaseGodMode(inflictedDamage);
		}
	}
	
	public void EnemyKilled(string name){
		// Passing 0 adds no charge, yet god mode can still start if the bar is already at 1.
		IncreaseGodMode(0);
		MonoSingleton<QuestManager>.Instance.EnemyKilled(name);
	}
	
	
	public void IncreaseGodMode(int inflictedDamage){
		//if no godMode and rage is full, go god mode
		if (MonoSingleton<MovementManager>.Instance.Rage >= MonoSingleton<MovementManager>.Instance.MaxRage
			&& !godMode)
		{
			// Charge only builds when rage is full and god mode is not already running.
			MonoSingleton<GodBar>.Instance.IncreaseGodBarLikeRage(inflictedDamage);
			
			if (MonoSingleton<GodBar>.Instance.BarVal >= 1)
			{
				godMode = true;
				MonoSingleton<QuestManager>.Instance.GotGodMode();
				
				MonoSingleton<MovementManager>.Instance.RageBoost(true);
				
				godModeTimer = MonoSingleton<GameManager>.Instance.GodModeDuration;
				//show god mode GUI
				MonoSingleton<GuiManager>.Instance.SetGodMode(true);
				//activate effect
				godFlash.SetActive(true);
				godFlash.animation.Play();
				// God mode starts in slow motion at the clamped godFlashSloMo speed.
				Time.timeScale = godFlashSloMo;
			}
		}
	}
	
	public bool GodMode{
		get{ return godMode; }
	}
	
	public int GodModeCounter{
		get{ return godModeCounter; }
	}
	
	public int StartHealth{
		get{ return startHealth; }
	}

	public GameObject GodFlash {
		get {
			return godFlash;
		}
	}
}
