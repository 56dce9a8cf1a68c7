using UnityEngine;

public class HorizontalMovement : MonoBehaviour {
	/// <summary>
	/// Units per second; positive values move toward negative x.
	/// </summary>
	public float speed = 1.0f;

	// Update is called once per frame
	void Update () {
		// move at a constant speed, regardless of framerate
		transform.Translate(-speed * Time.deltaTime, 0, 0);
	}
}
