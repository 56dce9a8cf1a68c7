/*
 * Passes a hit on this object to the PlayerMob on its root, which applies the damage.
 */
using UnityEngine;

public class HandleDefeatPlayer : MonoBehaviour, IHandleDefeat {

	public void TakeDamage(int damage){
		transform.root.GetComponent<PlayerMob>().HandleDefeat(damage);
	}
}
