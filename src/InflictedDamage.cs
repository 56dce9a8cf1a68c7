/*
 * Base damage a hit deals, read through Damage so that subclasses can add modifiers to it.
 */
using UnityEngine;

public class InflictedDamage : MonoBehaviour {
	public int damage = 2;
	
	public virtual int Damage{
		get{ return damage; }
	}
}
