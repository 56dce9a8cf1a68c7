/*
 * With chance probability, takes peekMob from the pool and sets its x to the camera's left visible
 * edge minus VisibilityHelper.GetXSize of the mob. Spawn runs at Start unless useAnimationEvent is
 * set.
 */
using UnityEngine;

public class SpawnPeekMob : MonoBehaviour
{
    public GameObject peekMob;
    public bool useAnimationEvent;
    public float probability = 0.1f;

    private void Start()
    {
        probability = Mathf.Clamp01(probability);
        if (!useAnimationEvent)
        {
            Spawn();
        }
    }

    public void Spawn()
    {
        if (Random.value <= probability)
        {
            GameObject mob = ObjectPool.Instance.Take(peekMob);
            Vector3 p = mob.transform.position;
            p.x = Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect - VisibilityHelper.GetXSize(mob);
            mob.transform.position = p;
        }
    }
}
