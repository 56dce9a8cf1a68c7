/*
 * Replays the attached animation and the first child particle system whenever the animation has
 * stopped, unless a sleep timer set through Sleep or SleepRandom is still counting down.
 */
using UnityEngine;

public class Sleeper : MonoBehaviour
{
    public float minSleep = 1.0f;
    public float maxSleep = 2.0f;

    private float sleepTimer = 0;

    private void Start()
    {
    }

    private void SleepRandom()
    {
        Sleep(Random.Range(minSleep, maxSleep));
    }

    private void Sleep(float dur)
    {
        // Stop animations
        animation.Stop();

        // Set sleep timer
        sleepTimer = dur;
    }

    private void Update()
    {
        if (sleepTimer > 0)
        {
            // Counts down in scaled time, so a zero timeScale holds the sleep.
            sleepTimer -= Time.deltaTime;
        }
        else if (!animation.isPlaying)
        {
            animation.Play();
            ParticleSystem explosionParticle = GetComponentInChildren<ParticleSystem>();
            if (explosionParticle)
            {
                explosionParticle.Play();
            }
        }
    }
}
