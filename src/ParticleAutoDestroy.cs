using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour {
    private void Update()
    {
        // Destroys the object once the system has stopped emitting and has no live particles.
        if (!particleSystem.IsAlive())
            GameObject.Destroy(gameObject);
    }
}
