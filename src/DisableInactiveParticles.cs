using UnityEngine;

// Is Required since these particles dont handle 'Stop/Clear Behavior'
[ExecuteInEditMode]
public class DisableInactiveParticles : MonoBehaviour {

    ParticleSystem.Particle[] unused = new ParticleSystem.Particle[1];

    void Awake()
    {
        GetComponent<ParticleSystemRenderer>().enabled = false;
    }

    void LateUpdate()
    {
        // GetParticles fills at most one slot, so the count is 0 or 1; the renderer is shown only
        // while at least one particle is alive.
        GetComponent<ParticleSystemRenderer>().enabled = GetComponent<ParticleSystem>().GetParticles(unused) > 0;
    }
}
