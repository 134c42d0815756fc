/*
 * Forces the renderer's shared material to the configured render queue, at Start and again every
 * frame.
 */
using UnityEngine;

public class DKParticleRenderQueueControl : MonoBehaviour
{
    public int renderQueue = 3000;

    void Start()
    {
        Update();
    }

    void Update()
    {
        if (renderer != null && renderer.sharedMaterial != null)
        {
            // sharedMaterial is the shared asset, so every renderer using this material gets this
            // queue.
            renderer.sharedMaterial.renderQueue = renderQueue;
        }
    }
}
