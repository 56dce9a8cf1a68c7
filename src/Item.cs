/*
 * Tags an object with what kind of item it is; obstacle is the default.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public enum ItemType { hp, obstacle, projectile };
	public ItemType type = ItemType.obstacle;


	public ItemType Type{
		get{ return type; }
	}
}
