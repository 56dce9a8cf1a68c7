using UnityEngine;

public class Collidable : MonoBehaviour {
	/// <summary>
	/// A is the hammer stance and B the shield; Attack is the hammer.
	/// </summary>
	public enum StanceType { A, B, AlwaysWin, AlwaysLose, Attack = A };
	public StanceType type = StanceType.A;
	
	public StanceType Type{
		get{ return type; }
		set{ type = value; }
	}
	
	public Vector2 GetSize(){
		return collider.bounds.size;
	}
	
	// Both sides of a touch get this; CollisionManager fights only when the first is the player's.
	void OnTriggerEnter(Collider other){
		MonoSingleton<CollisionManager>.Instance.Collide(gameObject, other.gameObject);
	}
}
