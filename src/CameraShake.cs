/*
 * Jitters the attached transform around a saved origin with a random offset that fades out. A full
 * shake moves x and y, while a small shake moves only y. Shake or SmallShake saves the origin and
 * loads intensity and decay. Update then applies the offset each frame and subtracts decay until
 * intensity reaches zero, when the position is put back. Setting ShakeOk false blocks new full
 * shakes, and the hit flags are only exposed for other code to read.
 */
using UnityEngine;

/// <summary>
/// Shake and SmallShake share intensity, decay and originPosition. A full shake takes over from a
/// small one, and a small one requested during a full shake is dropped.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 originPosition;

    public float shakeDecay = 0.002f;
    public float shakeIntensity = 0.3f;

    public float smallShakeDecay = 0.005f;
    public float smallShakeIntensity = 0.1f;

    private float decay;
    private float intensity;

    private bool shakeOk = true;

    public  bool shakeOnEnemyHit;
    public  bool shakeOnPlayerHit = true;

    private bool shaking;
    private bool shakingSmall;

    public bool Shaking
    {
        get { return shaking; }
    }

    public bool ShakeOk
    {
        set { shakeOk = value; }
    }

    public bool ShakeOnEnemyHit
    {
        get { return shakeOnEnemyHit; }
    }

    public bool ShakeOnPlayerHit
    {
        get { return shakeOnPlayerHit; }
    }

    private void Update()
    {
        // Shake
        if (shaking)
        {
            if (intensity > 0)
            {
                Vector3 pos = Random.insideUnitSphere * intensity;
                // insideUnitSphere scaled by intensity keeps the offset within intensity; z is
                // zeroed so depth never changes.
                pos.z = 0;
                transform.position = originPosition + pos;
                // Decay is taken per frame, not per second: with the defaults 0.3 and 0.002 a full
                // shake lasts 150 frames, and a small one (0.1, 0.005) lasts 20.
                intensity -= decay;
            }
            else
            {
                transform.position = originPosition;
                shaking = false;
            }
        }

        // Small shake
        else if (shakingSmall)
        {
            if (intensity > 0)
            {
                Vector3 pos = Random.insideUnitSphere * intensity;
                Vector3 newPos = transform.position;
                // Only y is replaced, so x movement made elsewhere during a small shake is kept.
                newPos.y = originPosition.y + pos.y;
                transform.position = newPos;
                intensity -= decay;
            }
            else
            {
                EndSmallShake();
            }
        }
    }

    public void Shake()
    {
        if (!shaking && shakeOk)
        {
            // Ends any small shake first, restoring its y, so the new origin isn't taken from a
            // displaced position.
            EndSmallShake();

            originPosition = transform.position;
            intensity = shakeIntensity;
            decay = shakeDecay;

            shaking = true;
        }
    }

    private void EndSmallShake()
    {
        if (shakingSmall)
        {
            Vector3 pos = transform.position;
            pos.y = originPosition.y;
            transform.position = pos;

            shakingSmall = false;
        }
    }

    public void SmallShake()
    {
        if (!shakingSmall && !shaking)
        {
            originPosition = transform.position;
            intensity = smallShakeIntensity;
            decay = smallShakeDecay;

            shakingSmall = true;
        }
    }
}
