using UnityEngine;

public class ProjectileMovement : MonoBehaviour {
	Vector2 direction;
	
	// Update is called once per frame
	void Update () {
		// The direction is in units per second, applied in local space.
		transform.Translate((Vector3)direction * Time.deltaTime);
	}
	
	public Vector2 Direction{
		get{ return direction; }
		set{ direction = value; }
	}
}
