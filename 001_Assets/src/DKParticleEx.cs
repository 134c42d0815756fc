/*
 * On Awake, puts every legacy emitter and ParticleSystem under the object into a stopped, cleared
 * state. StartParticle, run from the context menu, then plays them and watches each one until it
 * finishes. The watcher coroutines run on the shared DKCoroutineContainer host, not on this
 * component. While effects play, child Animations are set to AlwaysAnimate. The watchers set them
 * back to BasedOnRenderers when the effect ends or the object becomes inactive.
 */
using UnityEngine;
using System.Collections;

public class DKParticleEx : MonoBehaviour
{
	private void Awake() 
	{
		var emitters = GetComponentsInChildren<ParticleEmitter>();
		for (int i=0; i<emitters.Length; i++) {
			OnParticleAwake(emitters[i]);
		}

		var ps = GetComponentsInChildren<ParticleSystem>();
		for (int i=0; i<ps.Length; i++) {
			OnParticleAwake(ps[i]);
		}
	}

	private void OnParticleAwake(ParticleEmitter emitter)
	{
		ParticleAnimator animator = emitter.GetComponent<ParticleAnimator>();
		// With autodestruct off, the animator does not destroy the object when its particles die
		// out.
		if	(animator != null) animator.autodestruct = false;

		emitter.emit = false;
	}

	private void OnParticleAwake(ParticleSystem emitter)
	{
		emitter.Stop();
		emitter.Clear(true);
		emitter.playOnAwake = false;
		// Start delays below 0.01 s are raised to that value, so 0 becomes 0.01 while 0.5 is kept.
		if (emitter.startDelay < 0.01f) emitter.startDelay = 0.01f;
	}

	[ContextMenu("Execute")]
	private void StartParticle()
	{
		var emitters = GetComponentsInChildren<ParticleEmitter>();
		for (int i=0; i<emitters.Length; i++) {
			emitters[i].emit = false;
			// These coroutines run on the shared host and keep running when this object is
			// deactivated. That is why the watchers check for destruction and activity themselves.
			DKCoroutineContainer.Instance().StartCoroutine(ListenForEmitDespawn(emitters[i]));
		}

		var ps = GetComponentsInChildren<ParticleSystem>();
		for (int i=0; i<ps.Length; i++) {
			ps[i].Clear(true);
			DKCoroutineContainer.Instance().StartCoroutine(ListenForEmitDespawn(ps[i]));
		}

		var anims = GetComponentsInChildren<Animation>();
		for (int i=0; i<anims.Length; i++) {
			// AlwaysAnimate keeps the animations running even when their renderers are off screen.
			anims[i].cullingType = AnimationCullingType.AlwaysAnimate;
			DKCoroutineContainer.Instance().StartCoroutine(ListenForAnimDespawn(anims[i]));
		}
	}

	private IEnumerator ListenForEmitDespawn(ParticleEmitter emitter)
	{
		ParticleAnimator panim = emitter.GetComponent<ParticleAnimator>();
		if (panim != null) {
			panim.autodestruct = false;
		}

		EffectDelay ed = emitter.GetComponent<EffectDelay>();
		// A positive delay on an EffectDelay holds back emission by that many seconds.
		if (ed != null && ed.delay>0) {
			yield return new WaitForSeconds(ed.delay);
		}

		emitter.emit = true;

		// Waiting one frame and then for the end of frame gives the emitter time to produce
		// particles. Otherwise particleCount could still be 0 and the loop would end at once.
		yield return null;
		yield return new WaitForEndOfFrame();

		while(emitter!=null && emitter.particleCount>0)
		{
			yield return null;
		}
		// A destroyed effect has nothing left to stop.
		if (emitter == null) yield break;

		emitter.emit = false;

		var anims = GetComponentsInChildren<Animation>();
		for (int i=0; i<anims.Length; i++) {
			anims[i].cullingType = AnimationCullingType.BasedOnRenderers;
		}
	}

	private IEnumerator ListenForEmitDespawn(ParticleSystem emitter)
	{
		yield return null;

		emitter.Play();

		var anims = GetComponentsInChildren<Animation>();
		// Polling starts after the start delay plus 0.25 s, so a delay of 0.5 waits 0.75 s and
		// IsAlive is not read before the first particle.
		yield return new WaitForSeconds(emitter.startDelay + 0.25f);

		while(emitter!=null && emitter.IsAlive(true))
		{
			// If the object is deactivated while the effect is still alive, the effect is cleared
			// and stopped and the animations are reset early.
			if (!emitter.gameObject.activeInHierarchy) {
				emitter.Clear(true);
				emitter.Stop();
				for (int i=0; i<anims.Length; i++) {
					anims[i].cullingType = AnimationCullingType.BasedOnRenderers;
				}

				yield break;
			}

			yield return null;
		}

		// The effect ended on its own while still active.
		for (int i=0; i<anims.Length; i++) {
			if (anims[i] != null) anims[i].cullingType = AnimationCullingType.BasedOnRenderers;
		}
	}

	private IEnumerator ListenForAnimDespawn(Animation anim)
	{
		// The loop ends quietly if the animation or its object is destroyed, and resets culling
		// only when the object goes inactive.
		while(anim != null && anim.gameObject != null)
		{
			if (!anim.gameObject.activeInHierarchy) {
				anim.cullingType = AnimationCullingType.BasedOnRenderers;
				yield break;
			}

			yield return null;
		}
	}
}
