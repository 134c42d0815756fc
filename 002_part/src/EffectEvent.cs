/*
 * Plays the myAudio entry at the given index on this object's AudioSource.
 */
using UnityEngine;

public class EffectEvent:MonoBehaviour{
	public AudioClip[] myAudio;
	void Start(){
		
	}
	
	void PlayingAudio(int clip){
		audio.clip = myAudio[clip];
		audio.Play();
	}
}
