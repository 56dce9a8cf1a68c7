/*
 * Passes a hit on this object to the EnemyMob on its root, which applies the damage.
 */
using UnityEngine;

public class HandleDefeatEnemy : MonoBehaviour, IHandleDefeat {

	public void TakeDamage(int damage){
		transform.root.GetComponent<EnemyMob>().HandleDefeat(damage);
	}
}
