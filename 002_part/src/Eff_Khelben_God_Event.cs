/*
 * Forwards camera-shake requests to the static playCamAnim delegate, ignoring them while it is
 * unset, plays this object's AudioSource, and spawns effects at this object's pose.
 */
using UnityEngine;

public class Eff_Khelben_God_Event : MonoBehaviour {
	
	public delegate float PlayCameraAnimation(string name);
	public static PlayCameraAnimation playCamAnim = null;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void CameraShake(string clip){
		if(playCamAnim == null)
			return;
		playCamAnim(clip);
	}
	
	void PlayAudio(){
		gameObject.GetComponent<AudioSource>().Play();
	}
	
	void InsEff(GameObject eff){
		Instantiate(eff,transform.position,transform.rotation);
	}
}
