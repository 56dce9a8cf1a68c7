/*
 * Takes a pooled projectile and places it at this object's position; its direction is not set
 * here.
 */
using UnityEngine;

public class RangeAttack : MonoBehaviour {
	public GameObject projectile;
	
	public void Fire(){
		GameObject g = MonoSingleton<ObjectPool>.Instance.Take(projectile);
		g.transform.position = transform.position;
	}
}
