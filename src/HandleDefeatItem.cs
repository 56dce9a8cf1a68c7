/*
 * Item version of the hit handler: any damage at all drops every Loot on the root and returns this
 * object to the pool.
 */
using UnityEngine;

[RequireComponent(typeof(Loot))]
public class HandleDefeatItem : MonoBehaviour, IHandleDefeat {

	public void TakeDamage(int damage){
		// Loot is read from the root object rather than from this one, so loot placed on the root
		// also drops.
		Loot[] loots = transform.root.GetComponents<Loot>();
			foreach(Loot l in loots){
			l.DropLoot();
		}
		MonoSingleton<ObjectPool>.Instance.Return(this.gameObject);
	}
	
}
