/*
 * Destroys its own game object when DestroyMyself is called.
 */
using UnityEngine;

public class Eff_AnimationEvent : MonoBehaviour {
	
	void DestroyMyself(){
		Destroy(gameObject);
	}
	
}
