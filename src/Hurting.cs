/*
 * Shows a hurt animation for a fixed time, then hands control back to the object set through
 * SetCaller. SetCaller must be called before the countdown ends, because Update reactivates that
 * object.
 */
using UnityEngine;

public class Hurting : MonoBehaviour {
	public float timeToRecover = 3;
	float isHurtTimer;
	GameObject caller;
	
	void OnEnable(){
		isHurtTimer = MonoSingleton<CollisionManager>.Instance.TimeToRecover;
		// The countdown starts from the inspector value timeToRecover.
		isHurtTimer = timeToRecover;
		animation.Play();
	}
	
	public void SetCaller(GameObject g){
		caller = g;
	}
	
	// Update is called once per frame
	void Update () {
		//show hurt animation
		if (isHurtTimer > 0)
		{
			isHurtTimer -= Time.deltaTime;
		}else{
			caller.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
