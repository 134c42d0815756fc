/*
 * Plays the AudioSource's assigned clip once. After that, whenever nothing is playing, it picks
 * audioA or audioB with even odds and plays it.
 */
using UnityEngine;

public class RadomAudio : MonoBehaviour {
	
	public AudioClip audioA;
	public AudioClip audioB;
	void Start () {
	
		audio.loop = false;
		audio.Play();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!audio.isPlaying)
		{
			float r = Random.value;
			if(r > 0.5f)
			{
				audio.clip = audioA;
				audio.Play();
			}
			if(r <= 0.5f)
			{
				audio.clip = audioB;
				audio.Play();
			}
		}
	}
}
