using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	
	// Once it has scrolled out past the left screen edge.
	void Update(){
		if(VisibilityHelper.IsNotVisibleAnymore(renderer)){
			Destroy(gameObject);
		}
	}
}
