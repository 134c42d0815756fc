/*
 * Plays this object's AudioSource on each enable, but at most once per uniqueTime across all
 * instances, because the static nextTime is shared; sources at a zero local position never play.
 */
using UnityEngine;

public class AudioUnique : MonoBehaviour {
	
	public float uniqueTime;
	
	private AudioSource audioSource;
	
	private Vector3 judgeVector3 =new Vector3(0,0,0);
	
	void Awake () {
		audioSource = GetComponent<AudioSource>();		
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	static float nextTime = 0;
	
	void OnEnable ()
	{
		if(Time.time > nextTime && audioSource){		
			if(!audioSource.transform.localPosition.Equals(judgeVector3)){
				nextTime = Time.time + uniqueTime;
				audioSource.Play();			
			}
		}
		
	}
	
	
}
