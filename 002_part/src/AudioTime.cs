using UnityEngine;
using System.Collections;

public class AudioTime : MonoBehaviour {
	
	public float startDelay;
	
	public GameObject audioPlayer;
	public AudioClip audioClip;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(StartAdd());
			
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Spawns a new audioPlayer copy after startDelay seconds. That prefab needs an AudioSource,
	/// because its clip is set and played here.
	/// </summary>
	IEnumerator StartAdd(){
		yield return new WaitForSeconds(startDelay);
		GameObject temp = (GameObject)Instantiate(audioPlayer,transform.position,transform.rotation);
		temp.audio.clip = audioClip;
		temp.audio.Play();
		
	}
}
