/*
 * Player hits add the current rage level and the attack upgrade to the base: damage 2, rage level
 * 1, AttackLevel 3 and AttackStep 1 give 6.
 */
using UnityEngine;

public class PlayerInflictedDamage : InflictedDamage {
	public override int Damage{
		get{
			int d = damage + MonoSingleton<RageBar>.Instance.RageLevel;
			d += MonoSingleton<PersistentDataManager>.Instance.AttackLevel * MonoSingleton<GameManager>.Instance.AttackStep;
			return d;
		}
	}
}
