/*
 * Stores two public float settings, both zero by default, that Unity exposes in the Inspector; it
 * defines no behavior of its own.
 */
using UnityEngine;

public class EffectDelay : MonoBehaviour {

	public float delay = 0;
	
	public float destroy = 0;
}
