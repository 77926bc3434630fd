/*
 * After each Update, pulls every particle of this object's legacy emitter toward Target.
 */
using UnityEngine;

[AddComponentMenu("Animators/Particle Attractor")]
public class AttractorAnimator : MonoBehaviour
{
    public  Transform Target;
    public float RemoveDistance = 0.2f;
    public float VelocityMultiplier = 2.0f;

    private void LateUpdate()
    {
        Particle[] particles = particleEmitter.particles;

        for (int i = 0; i < particleEmitter.particleCount; i++)
        {
            Vector3 direction = Target.position - particles[i].position;

            // The step grows with distance, so particles slow as they close in. At 5 units away,
            // with multiplier 2 and deltaTime 0.02, a particle moves 0.2 units; within
            // RemoveDistance its energy is set to -1 instead.
            if (direction.magnitude < RemoveDistance)
                particles[i].energy = -1;
            else
                particles[i].position += direction * VelocityMultiplier * Time.deltaTime;
        }
        // The edits only take effect once the array is assigned back.
        particleEmitter.particles = particles;

    }
}
