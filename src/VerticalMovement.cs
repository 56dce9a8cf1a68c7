/*
 * Moves the object up or down at speed units per second, starting in a random direction and
 * turning back at the movement manager's depth limits.
 */
using UnityEngine;

public class VerticalMovement : MonoBehaviour {
	
	public float speed = 1f;
	bool moveUp;
	
	void Start ()
	{
		int i = Random.Range(0,2);
		if (i==0)
		{
			moveUp = false;
		}
		else
		{
			moveUp = true;
		}
	}
	
	void Update ()
	{
		float distance;
		if (moveUp)
		{
			distance = speed*Time.deltaTime;
		}
		else
		{
			distance = -speed*Time.deltaTime;
		}
		transform.Translate(0f,distance,0f);
		if (transform.position.y >= MovementManager.Instance.MaxDepth)
		{
			moveUp = false;
		}
		if (transform.position.y <= MovementManager.Instance.MinDepth)
		{
			moveUp = true;
		}
	}
}
