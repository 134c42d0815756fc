using UnityEngine;
using System.Collections;

public class AudioDelay : MonoBehaviour {
	
	public float timeDelay;	
	private AudioSource  audioComponent;
	// Use this for initialization
	void Start ()
	{		
		audioComponent = GetComponent<AudioSource>();
		StartCoroutine( Delay(timeDelay) );
	}
	// Update is called once per frame
	void Update ()
	{
		 
	}
	
	/// <summary>
	/// Without an AudioSource nothing plays. Otherwise it plays once, timeDelay seconds after
	/// Start.
	/// </summary>
	IEnumerator Delay (float time)
	{
		if(audioComponent == null){ yield break;}
		yield return new WaitForSeconds(time);		 
		audioComponent.Play();
	}
}
