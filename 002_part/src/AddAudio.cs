/*
 * Plays sounds for this object in two ways. The AudioClip overloads spawn the audioPlayer prefab
 * through DKArtPool, make sure it carries a DKAudioSourceRegister, then assign the clip and play
 * it. The int overloads pass a sound ID to the static playAudio delegate, which other code must
 * assign before these are called. The Distance variants always use this transform and also apply
 * maxDistance.
 */
using UnityEngine;

public class AddAudio : MonoBehaviour {
	
	public GameObject  audioPlayer;
	
	public Transform point;
	
	GameObject n;
	// Use this for initialization
	
	public float maxDistance=500;
	public delegate void PlayNewAudio(int soundID, Transform tran, bool isFlow, int audioVolume, int maxDistance);
	public static PlayNewAudio playAudio = null;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void AddAudioPlayer(AudioClip audioClip)
	{
		// Spawns at point when it is set, otherwise at this object's own position and rotation.
		if(point) 
		{ n = DKArtPool.Instantiate(audioPlayer,point.position,point.rotation);}
		
		if(point == null)
		{ n = DKArtPool.Instantiate(audioPlayer,transform.position,transform.rotation);}
		
		if(!n.gameObject.GetComponent<DKAudioSourceRegister>())
		{
			n.gameObject.AddComponent("DKAudioSourceRegister");			
		}	
		n.audio.clip = audioClip;
		n.audio.Play();
	}
	
	void AddAudioPlayerDistance(AudioClip audioClip)
	{
		n = DKArtPool.Instantiate(audioPlayer,transform.position,transform.rotation);
		
		if(!n.gameObject.GetComponent<DKAudioSourceRegister>())
		{
			n.gameObject.AddComponent("DKAudioSourceRegister");
		}	
		n.audio.maxDistance = maxDistance;
		n.audio.clip = audioClip;
		n.audio.Play();
	}

	void AddAudioPlayer(int soundID)
	{
		if(playAudio == null)
		{
			Debug.LogWarning(" AddAudio:  AddAudioPlayer["+soundID+"] error, playAudio is null. ");
			return;
		}
		
		if(point != null)
		{
			playAudio(soundID, point.transform, false, -1, -1);
		}
		else
		{
			playAudio(soundID, transform, false, -1, -1);
		}
	}
	
	void AddAudioPlayerDistance(int soundID)
	{
		if(playAudio == null)
		{
			Debug.LogWarning(" AddAudio:  AddAudioPlayerDistance["+soundID+"] error, playAudio is null. ");
			return;
		}
		// The cast truncates the float maxDistance, so 500.9 is sent as 500.
		playAudio(soundID, transform, false, -1, (int)maxDistance);
	}
}
