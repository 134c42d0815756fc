/*
 * Plays and watches the particle effects under a pooled object. This happens when the component
 * first starts and again each time OnSpawned is received for a reused object. Legacy emitters are
 * switched on, then switched off once their particle count falls to zero. ParticleSystems are
 * cleared if their object is deactivated while they are still alive.
 */
using UnityEngine;
using System.Collections;

public class DKParticleListen : MonoBehaviour
{
	private void Start() 
	{
		var emitters = GetComponentsInChildren<ParticleEmitter>();
		for (int i=0; i<emitters.Length; i++) {
			StartCoroutine(ListenForEmitDespawn(emitters[i]));
		}
		
		var ps = GetComponentsInChildren<ParticleSystem>();
		for (int i=0; i<ps.Length; i++) {
			StartCoroutine(ListenForEmitDespawn(ps[i]));
		}
	}
	
	private void OnSpawned()
	{
		var emitters = GetComponentsInChildren<ParticleEmitter>();
		for (int i=0; i<emitters.Length; i++) {
			StartCoroutine(ListenForEmitDespawn(emitters[i]));
		}
		
		var ps = GetComponentsInChildren<ParticleSystem>();
		for (int i=0; i<ps.Length; i++) {
			StartCoroutine(ListenForEmitDespawn(ps[i]));
		}
	}
	
	private IEnumerator ListenForEmitDespawn(ParticleEmitter emitter)
	{
		ParticleAnimator panim = emitter.GetComponent<ParticleAnimator>();
		if (panim != null) {
			//eg: ParticleEmitter, Circle Explosion: 火焰弥漫,动画未播完既消失。
			panim.autodestruct = false;
		}
		
		emitter.emit = true;
		
		yield return null;
		// These waits give the emitter a frame to emit, so the count check below does not see zero
		// too early.
		yield return new WaitForEndOfFrame();
		
		while(emitter.particleCount > 0)
		{
			yield return null;
		}
		
		emitter.emit = false;
	}
	
	
	private IEnumerator ListenForEmitDespawn(ParticleSystem emitter)
	{
		yield return new WaitForSeconds(emitter.startDelay + 0.25f);
		
		while(emitter.IsAlive(true))
		{
			// Clearing here removes leftover particles from an object that has gone inactive while
			// still alive.
			if (!emitter.gameObject.activeInHierarchy) {
				emitter.Clear(true);
				yield break;
			}
			
			yield return null;
		}
	}
}
