/*
 * On Start, sets the render queue of every child particle system's material to renderQueue, and
 * falls back to the child mesh renderers only when there are no particle systems.
 */
using UnityEngine;

public class ChangeShaderQueue : MonoBehaviour {

    ParticleSystem[] ps;
    MeshRenderer[] mr;
   public int renderQueue = 3000;
	// Use this for initialization
	void Start () {  
        ps = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            // Reading .material gives each renderer its own material instance, so the shared
            // material asset is left unchanged.
            ps[i].renderer.material.renderQueue = renderQueue;
        }
        if (ps.Length == 0)
        {
            mr = GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < mr.Length; i++)
            {
                mr[i].material.renderQueue = renderQueue;
            }
        }
	}
	
}
