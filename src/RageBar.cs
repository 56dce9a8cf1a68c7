/*
 * Draws the rage bar from the MovementManager rage value. The value is split into bands by
 * rageLevels; the green part shows completed bands and the red part shows progress inside the
 * current band. It also places the theme's completion gate and a level-up marker, and shows a
 * violet god-mode layer. The rage level is only recomputed outside god mode, and GodBar and
 * PlayerInflictedDamage read it.
 */
using UnityEngine;

public class RageBar : MonoSingleton<RageBar> {
	public float[] rageLevels = {4.0f, 5.5f, 6.5f, 7.0f, 7.25f};
	public float blinkRageThreshold = 3.7f;
	public float rageBarFullScale = 3.0f;
	
	public float[] rageLevelScales = {0.65f, 1.3f, 1.95f, 2.6f};
	public float[] gatePositions = {-1.294f, -0.66f, -0.004f, 0.65f, 1.26f};
	
	int rageLevel = 0;
	float last, current;

	public GameObject gateIndicator;
	
	int oldRageLevel = 0;
	
	public GameObject rageUp;
	public GameObject red;
	public GameObject gold;
	public GameObject green;
	
	public GameObject grey;
	public GameObject violet;
	
	// Use this for initialization
	void Start () {
		Vector3 v = grey.transform.localScale;
		v.x = 0; // max_rage_level == 0 -> no extra rage possible -> bar should be empty all the time
		if (MonoSingleton<PersistentDataManager>.Instance.MaxRageLevel > 1) // 2+ -> one extra rage possible -> bar gets a scale-factor slightly bigger than 0
		{
			// MaxRageLevel 3 uses index 1, giving a grey scale of 1.3.
			v.x = rageLevelScales[MonoSingleton<PersistentDataManager>.Instance.MaxRageLevel -2];
		}
		grey.transform.localScale = v;
	}
	
	// Update is called once per frame
	void Update () {
		//show rage gate
		if (MonoSingleton<PersistentDataManager>.Instance.MaxRageLevel > 0)
		{
			// After the upgrade the gate shows at exactly the completion rage; in a first run rage
			// must be strictly above it.
			if (MonoSingleton<MovementManager>.Instance.Rage >= MonoSingleton<ThemeManager>.Instance.CurrentTheme.MinRageToComplete)
			{
				foreach(Transform c in gateIndicator.transform)
				{
					c.gameObject.SetActive(true);
				}
			}else{
				foreach(Transform c in gateIndicator.transform)
				{
					c.gameObject.SetActive(false);
				}				
			}
		}
		//rage gate in first run
		else if (MonoSingleton<MovementManager>.Instance.Rage > MonoSingleton<ThemeManager>.Instance.CurrentTheme.MinRageToComplete)
		{
			foreach(Transform c in gateIndicator.transform)
			{
				c.gameObject.SetActive(true);
			}				
		}else{
			foreach(Transform c in gateIndicator.transform)
			{
				c.gameObject.SetActive(false);
			}				
		}
		
		// During god mode rageLevel, last and current keep their values from the last frame before
		// it, so the bar stays in that band.
		if (!(MonoSingleton<MovementManager>.Instance.PlayerMob as PlayerMob).GodMode)
		{
			rageLevel = 666; //no rage level yet
			last = MonoSingleton<MovementManager>.Instance.MinRage;
			current = MonoSingleton<MovementManager>.Instance.MaxRage;
		// Finds the first band [last, current] holding the rage, with both ends inclusive; the
		// final band runs from the last threshold to MaxRage. With the default thresholds, rage
		// 6.0 falls in band 2 (5.5–6.5), and 5.5 falls in band 1 because it is checked first.
		for (int i = 0; i <= rageLevels.Length; i++) {
			if (i == 0)
			{
				last = MonoSingleton<MovementManager>.Instance.MinRage;
			}else{
				last = rageLevels[i-1];
			}
			
			if (i == rageLevels.Length)
			{
				current = MonoSingleton<MovementManager>.Instance.MaxRage;
			}else{
				current = rageLevels[i];
			}
			
			if (MonoSingleton<MovementManager>.Instance.Rage <= current && MonoSingleton<MovementManager>.Instance.Rage >= last
				|| i == rageLevels.Length)
			{
				rageLevel = i;
				break;
			}
		}
		
		if (!MonoSingleton<GameManager>.Instance.Running)
		{
			rageLevel = 0;
		}
		
			Vector3 v = green.transform.localScale;
			if(rageLevel > 0){
				// Level L shows the scale for completed bands at rageLevelScales[L - 1]; level 0
				// leaves green empty.
				v.x = rageLevelScales[rageLevel - 1];
			}else{
				v.x = 0;
			}
			green.transform.localScale = v;
		
		if (rageLevel != oldRageLevel)
		{
			// The marker only moves and animates on a rise in level; a drop just records the new
			// level.
			if (rageLevel > oldRageLevel)
			{
				Vector3 v1 = rageUp.transform.localPosition;
				v1.x = gatePositions[rageLevel];
				rageUp.transform.localPosition = v1;	
				rageUp.animation.Play();
			}
			oldRageLevel = rageLevel;
		}
		
		if (MonoSingleton<MovementManager>.Instance.Rage < blinkRageThreshold)
		{
			// Below the threshold the red fill pulses with PingPong.
			red.animation.wrapMode = WrapMode.PingPong;
			red.animation.Play();
		}else{
			red.animation.wrapMode = WrapMode.Loop;
		}
		
		Vector3 x = gateIndicator.transform.localPosition;
		// The gate sits at the position of the band that the theme's completion rage reaches.
		x.x = gatePositions[RageToRageLevel(MonoSingleton<ThemeManager>.Instance.CurrentTheme.MinRageToComplete)];
		gateIndicator.transform.localPosition = x;
		}

		Vector3 n = violet.transform.localScale;
		//god mode scale
		if ((MonoSingleton<MovementManager>.Instance.PlayerMob as PlayerMob).GodMode)
		{
			// God mode fills violet to the widest scale; otherwise it follows the current level
			// while the god bar holds any charge.
			n.x = rageLevelScales[rageLevelScales.Length - 1];
		}else if(MonoSingleton<GodBar>.Instance.BarVal > 0){
			n.x = rageLevelScales[Mathf.Clamp(rageLevel, 0, rageLevelScales.Length -1 )];
		}else{
			n.x = 0;
		}
		violet.transform.localScale = n;
		
		float currentRage;
		if (MonoSingleton<GameManager>.Instance.Running)
		{
			// Progress within the band: 6.0 in [5.5, 6.5] gives 0.5, so red is 1.5 wide with a
			// full scale of 3.
			currentRage = Mathf.InverseLerp(last, current, MonoSingleton<MovementManager>.Instance.Rage);
		}else{
			currentRage = 0;
		}

		Vector3 v2 = red.transform.localScale;
		v2.x = rageBarFullScale * currentRage;
		red.transform.localScale = v2;
	}
	
	int RageToRageLevel(float rage){
		// Returns one more than the highest threshold reached, so 6.6 gives 3 and anything below
		// 4.0 gives 0.
		for (int i = rageLevels.Length - 1; i >= 0; i--) {
			if (rage >= rageLevels[i])
			{
				return i + 1;
			}
		}
		return 0;
	}
	
	public int RageLevel{
		get{ return rageLevel; }
	}
	
	public float RageLevelSpan(int level){
		if (level == 0)
		{
			return rageLevels[0] - MonoSingleton<MovementManager>.Instance.MinRage;
		}
		// The top level returns MaxRage itself rather than a difference.
		if (level == rageLevels.Length)
		{
			return MonoSingleton<MovementManager>.Instance.MaxRage;
		}
		return rageLevels[level] - rageLevels[level -1];
	}
	
	public float GetMaxRage(){
		// MaxRageLevel 0 or 1 both map to the first threshold, 4.0, and level 3 maps to 6.5.
		int level = MonoSingleton<PersistentDataManager>.Instance.MaxRageLevel - 1;
		if (level < 0)
		{
			level = 0;
		}
		return rageLevels[level];
	}
	
	public float RageBarFullScale{
		get{ return rageBarFullScale; }
	}
}
