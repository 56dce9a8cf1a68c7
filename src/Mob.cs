/*
 * Base for any creature with health, a stance and a hit cooldown. HandleDefeat applies damage only
 * outside the hurt window and starts the cooldown timer; Update ends the window once the timer
 * drops below zero and turns all renderers back on. Health changes go through SetHealth, which
 * caps any increase at the player's maximum.
 */
using UnityEngine;

[RequireComponent(typeof(AdjustDepth))]
public abstract class Mob : MonoBehaviour {
	public int health = 4;
	
	protected Collidable mobCollider;

	protected bool isHurt = false;
	protected float blinkTimer;
	protected float isHurtTimer;
	
	protected virtual void Awake(){
		Collidable[] colliders = transform.root.GetComponentsInChildren<Collidable>();
		// The collider is only assigned when the root holds exactly one Collidable; otherwise
		// mobCollider stays unset, and Stance, GetSize and ChangeStance depend on it.
		if(colliders.Length == 1){ // only one mob to control - this one.
			mobCollider = colliders[0];
		}
	}

	// Use this for initialization
	protected virtual void Start () {
		AllowStanceChange = true;
	}
	
	protected void ChangeRenderStatus()
	{
		Renderer r = GetComponentInChildren<Renderer>();
		// The first renderer found decides the state, and all renderers are then set to the
		// opposite, so they blink together.
		if (r.enabled)
		{
			SetRenderStatus(false);
		}
		else{
			SetRenderStatus(true);
		}
	}
	
	void SetRenderStatus(bool status)
	{
		Renderer[] rr = GetComponentsInChildren<Renderer>();
		foreach(Renderer r in rr){
			r.enabled = status;
		}
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		//show hurt blinking
		if (isHurt)
		{
			// Since the check comes before the decrement, the window lasts until the timer has
			// gone below zero.
			if (isHurtTimer < 0)
			{
				isHurt = false;
				SetRenderStatus(true);
			}
			isHurtTimer -= Time.deltaTime;
		}
	}
	
	
	public virtual bool HandleDefeat(int damage)
	{
		// Hits taken while hurt are ignored, and false tells overrides that nothing was applied.
		if (!isHurt)
		{
			DecreaseHealth(damage);
			isHurt = true;
			isHurtTimer = MonoSingleton<CollisionManager>.Instance.TimeToRecover;
			PlaySound s = GetComponent<PlaySound>();
			if (s != null) {
				s.PlayHurtSound();
			}else{
				MonoSingleton<SoundManager>.Instance.Play("Hurt");
			}
			return true;
		}else{
			return false;
		}
	}
	
	public void ChangeStance(){
		// Only an exact PlayerMob can switch stance, and only outside god mode while
		// AllowStanceChange is on.
		if (this.GetType() == typeof(PlayerMob) && !(this as PlayerMob).GodMode && this.AllowStanceChange)
		{
			mobCollider.Type = (mobCollider.Type == Collidable.StanceType.A) 
				? Collidable.StanceType.B : Collidable.StanceType.A;
		}
	}
	
	protected void SetHealth(int newVal){
		// The cap only applies when health rises. With StartHealth 3 and HealthLevel 2, healing 4
		// by 3 gives 5, not 7. Decreases are not limited.
		if (newVal > health && newVal > (MonoSingleton<MovementManager>.Instance.PlayerMob as PlayerMob).StartHealth + MonoSingleton<PersistentDataManager>.Instance.HealthLevel)
		{
			newVal = (MonoSingleton<MovementManager>.Instance.PlayerMob as PlayerMob).StartHealth + MonoSingleton<PersistentDataManager>.Instance.HealthLevel;
		}
		health = newVal;
	}
	
	public int Health{
		get{ return health; }
	}

	public virtual void IncreaseHealth(int amount){
		SetHealth(health + amount);
	}

	public void DecreaseHealth(int amount){
		SetHealth(health - amount);
	}
	
	public Vector2 GetSize(){
		return this.mobCollider.GetSize();
	}
	
	public Collidable.StanceType Stance{
		get{ return mobCollider.Type; }
		set{ mobCollider.type = value; }
	}
	
	public bool IsHurt{
		get{ return isHurt; }
	}
	
	public bool AllowStanceChange{
		get;
		set;
	}
}
