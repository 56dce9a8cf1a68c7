/*
 * Tracks a 0–1 god-mode charge and draws it by scaling this object's x to that fraction of the
 * parent RageBar's full width. Charge grows from player damage only while rage is full, and drains
 * back during god mode. PlayerMob calls Init to reset it, DecreaseLike each god-mode frame, and
 * reads BarVal to decide when god mode starts. Init must run before Decrease, because addStep is
 * only set there.
 */
using UnityEngine;

public class GodBar : MonoSingleton<GodBar> {
	private float barVal;
	private float addStep;
	
	// Use this for initialization
	public override void Init () {
		barVal = 0;
		// InverseLerp(G, 0, G - 1) works out to 1/G, so with GodModeAfter 5 each unit passed to
		// Decrease removes 0.2.
		addStep = Mathf.InverseLerp(MonoSingleton<GameManager>.Instance.GodModeAfter, 0, MonoSingleton<GameManager>.Instance.GodModeAfter - 1);
	}
	
	void Update () {
		Vector3 v = transform.localScale;
		float rageBarFullScale = transform.parent.GetComponent<RageBar>().RageBarFullScale;
		
		v.x = barVal * rageBarFullScale;
		transform.localScale = v;
	}
	
	//if player is defeated, bar should fall down a bit
	public void DecreaseLike(float origVal, float minusVal){
		// Scales the bar by the fraction of time left after this step, so it reaches zero as the
		// timer runs out: with origVal 2 and minusVal 0.5, the ratio is 0.75. A step longer than
		// the time left empties it.
		float ratio = (origVal - minusVal) / origVal;
		if(ratio < 0){
			barVal = 0;
		}else{
			barVal *= ratio;
		}
	}
	
	//decrease via amount, multiplied by addStep so high level players can't
	//instantly trigger godmode -ISH
	public void Decrease( float amount ){
		barVal -= amount * addStep;
		if( barVal < 0 ){
			barVal = 0;
		}
	}
	
	public void IncreaseGodBarLikeRage(int inflictedDamage){

		float rageRatio = MonoSingleton<MovementManager>.Instance.HealthToRageRatio + (MonoSingleton<GameManager>.Instance.RageRatioStep * MonoSingleton<PersistentDataManager>.Instance.RageRatioLevel);
		float rage = rageRatio * inflictedDamage;
		// Rage is measured against the width of the first rage band, giving the share of that band
		// this hit would fill.
		float rageMax = rage / (float)MonoSingleton<RageBar>.Instance.RageLevelSpan(0); //take from, like, 0 - 3 or whatever
		
		float basePower = rageMax * 1;
		float value = basePower;
		for (int i = 0; i < MonoSingleton<RageBar>.Instance.RageLevel; i++) {
			// Each rage level already reached cuts the gain by the lessening factor, so the factor
			// is applied once per level.
			value = value - (value * MonoSingleton<MovementManager>.Instance.RagePerLevelLesseningFactor);
		}
		
		value *= MonoSingleton<GameManager>.Instance.GodModeAfter;
		// Multiplying by GodModeAfter and then clamping to basePower means one hit never adds more
		// than its unreduced share; with a factor of 0.5, level 2 and GodModeAfter 5, that is 0.25
		// × 5 = 1.25, clamped down to 1 × basePower.
		value = Mathf.Clamp(value, 0, basePower);
		
		barVal += value;
		
		// The tutorial hint is only looked up once the god bar is unlocked and the hint has not
		// yet been shown.
		if (MonoSingleton<PersistentDataManager>.Instance.MaxRageLevel > 0 && !MonoSingleton<PersistentDataManager>.Instance.GodBarInfoShown) {
			GameObject go = GameObject.Find("Tutorial");
			if (go != null) {
				go.GetComponent<Tutorial>().ShowGodBarInfo();
			}
		}
	}
	
	public float BarVal{
		get{ return barVal; }
	}
}
