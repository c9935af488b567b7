using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour {
    private void Update()
    {
        // Destroys the object the first frame it has no live particles, which includes a frame
        // before any particle has spawned.
        if (particleSystem.particleCount == 0)
            GameObject.Destroy(gameObject);
    }
}
