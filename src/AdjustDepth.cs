/*
 * Each frame sets z from y, mapping MovementManager's MinDepth..MaxDepth linearly onto -1..1, so y
 * at MinDepth gives -1 and midway gives 0.
 */
using UnityEngine;

public class AdjustDepth : MonoBehaviour
{
    private void Update()
    {
        Vector3 p = transform.position;

        p.z = Remap(p.y,
                    MovementManager.Instance.MinDepth,
                    MovementManager.Instance.MaxDepth,
                    -1, 1);
        transform.position = p;
    }

    private float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
