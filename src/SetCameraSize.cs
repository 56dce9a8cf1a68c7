/*
 * Fixes the main camera's aspect ratio to 1.775 at start.
 */
using UnityEngine;

public class SetCameraSize : MonoBehaviour
{
    private void Start()
    {
        Camera.main.aspect = 1.7750f;
    }
}
