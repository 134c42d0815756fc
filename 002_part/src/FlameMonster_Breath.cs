/*
 * Handles a monster's event calls: spawning effects parented to point or to itself, playing clips
 * on its one AudioSource, and shaking the camera directly or through DKGameCallbackFunc when that
 * is set.
 */
using UnityEngine;

public class FlameMonster_Breath:MonoBehaviour{
	public GameObject point;
	public GameObject mainCamera;
	
	private AudioSource myAudio;
	// Use this for initialization
	
	void Start ()
	{
		myAudio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void PlayEffect(GameObject effect)
	{
		GameObject p= (GameObject)Instantiate(effect,point.transform.position,point.transform.rotation);
		
		p.transform.parent = point.transform;
	}
	
	void PlayEffect1(GameObject effect)
	{
		// Keeps the prefab's own position and rotation, then parents to this object.
		GameObject p= Instantiate(effect) as GameObject;
		
		p.transform.parent = gameObject.transform;
	}
	
	void Shake(AnimationClip anim)
	{
		mainCamera.animation.Play(anim.name);
	}
	
	void AddAudio(AudioClip audio)
	{
		// Because one source is reused, a new clip cuts off the one playing.
		myAudio.clip = audio;
		myAudio.Play();
	}
	
	
	void ShakeAttack(string anim)
	{
		if(DKGameCallbackFunc.PlayCameraAnimation != null)
		{
			DKGameCallbackFunc.PlayCameraAnimation(anim);
		}
	}
}
