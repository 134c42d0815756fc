/*
 * Plays animName on the main camera each time the object is re-enabled; born skips the first
 * OnEnable, which runs before Start.
 */
using UnityEngine;

public class MainCameraShake:MonoBehaviour{
	private bool born = false;
	public string animName;
	void Start(){
		born = true;
	}
	void OnEnable(){
		if(born){
			Camera.main.animation.Play(animName);
			Debug.Log("bong");
		}
	}
}
