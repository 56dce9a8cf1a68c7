using UnityEngine;

public class StanceButton : MonoBehaviour
{
	private void Update()
	{
        if (!MonoSingleton<PauseMenu>.Instance.GamePaused)
	    {
		    // Look through all touches and
		    // use first touch past x-centre
		    int finger = -1;
			for (int i = 0; i < Input.touches.Length; i++)
		    {
				// Only touches right of the camera centre count; the first one found decides, and
				// only when it has just begun.
				if (Camera.main.ScreenToWorldPoint(Input.touches[i].position).x > Camera.main.transform.position.x)
			    {
					// Take first touch
                    finger = i;
			    	break;
			    }
		    }

			// if we found a valid finger input then send it
			if (finger != -1 && Input.touches[finger].phase == TouchPhase.Began)
		    {
				(MovementManager.Instance.PlayerMob as PlayerMob).ChangeStance();
		    }
	    }
	}

    private void OnMouseUp()
    {
        MovementManager.Instance.AcceptTouch = true;
    }
}
