/*
 * Responds to animation-event style calls on a character: spawning effect prefabs at this object
 * or at a foot, toggling obj01's renderer, playing clips and invoking the OnSpawn callback. Clips
 * play either on this object's own AudioSource, where a new clip replaces the current one, or on a
 * fresh instance of the playAudio prefab per call, so those can overlap.
 */
using UnityEngine;

[RequireComponent(typeof(DKAudioSourceRegister))]
public class CharAnimEvent : MonoBehaviour {
	
	public GameObject effect01;
	public GameObject effect02;
	public GameObject effect03;
	public GameObject effect04;
	
	public AudioClip audio01;
	public AudioClip audio02;
	public AudioClip audio03;
	public AudioClip audio04;
	public AudioClip audio05;
	
	public AudioClip audio06;
	public AudioClip audio07;
	public AudioClip audio08;
	public AudioClip audio09;
	
	public GameObject obj01;
	public GameObject obj02;
	public GameObject obj03;
	public GameObject obj04;
	
	public GameObject playAudio;
	
	public GameObject footLeft;
	public GameObject footRight;
	
	[HideInInspector]
	public System.Action OnSpawn;//出生触发
	// Use this for initialization
	void Start () {
		AudioSource audio = gameObject.GetComponent<AudioSource>();
	}
	
	void AddEffect01(){
		Instantiate(effect01,transform.position,transform.rotation);
	}
	void AddEffect02(){
		Instantiate(effect02,transform.position,transform.rotation);
	}
	void PlayAudio01(){
		AudioSource audio = gameObject.GetComponent<AudioSource>();
		audio.clip = audio01;
		this.audio.Play();
	}
	void PlayAudio02(){
		AudioSource audio = gameObject.GetComponent<AudioSource>();
		audio.clip = audio02;
		this.audio.Play();
	}
	void HideMyself01(){
		obj01.renderer.enabled = false;
	}
	
	void ShowMyself01(){
		obj01.renderer.enabled = true;
	}
	
	void AddAudio(int id)
	{
		// Ids 1 to 8 pick audio01 to audio08; any other id plays nothing.
		switch (id)
		{
		case 1:
			PlayAudio(audio01);
			break;
		case 02:
			PlayAudio(audio02);
			break;
		case 3:
			PlayAudio(audio03);
			break;
		case 4:
			PlayAudio(audio04);
			break;
		case 5:
			PlayAudio(audio05);
			break;
		case 6:
			PlayAudio(audio06);
			break;
		case 7:
			PlayAudio(audio07);
			break;
		case 8:
			PlayAudio(audio08);
			break;
		}
	}
	void PlayAudio(AudioClip aud)
	{
		// The playAudio prefab needs an AudioSource, since its clip is set directly.
		GameObject obj = (GameObject)Instantiate(playAudio,transform.position,transform.rotation);
			obj.audio.clip=aud;
			Debug.Log(obj);
			obj.audio.Play();
	}
	void footEff(int lr)
	{
		// 1 spawns effect01 at the left foot and 2 at the right, with no rotation; other values do
		// nothing.
		switch (lr)
		{
		case 1:
			Instantiate(effect01,footLeft.transform.position,Quaternion.identity);
			break;
		case 2:
			Instantiate(effect01,footRight.transform.position,Quaternion.identity);
			break;		
		}
		
	}
	void FootAudio()
	{
		float f= Random.value;
		// Random.value lies between 0 and 1, so audio08 and audio09 each play about half the time;
		// 0.5 itself picks audio08.
		if(f >= 0.5f)
		{ PlayAudio(audio08);}
		if(f < 0.5f)
		{PlayAudio(audio09);}
	}
	
	private void Spawn() {
		if (OnSpawn != null)
		{
			OnSpawn();
		}
	}
}
