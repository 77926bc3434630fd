/*
 * Runs the emitter ahead PreCacheSeconds at start in fixed-step chunks: 1 second at 0.02 makes 50
 * Simulate calls.
 */
using UnityEngine;

[AddComponentMenu("Animators/PreCache Particles")]
public class CacheParticles : MonoBehaviour
{
    public float PreCacheSeconds;

    void Start()
    {
        float startSeconds = 0.0f;
        while (startSeconds < PreCacheSeconds)
        {
            particleEmitter.Simulate(Time.fixedDeltaTime);
            startSeconds += Time.fixedDeltaTime;
        }
    }
}
