using UnityEngine;
using System.Collections;

public class BuffDestroy : MonoBehaviour {

	public float time 		= 3f;

	public bool animSwitch 	= true;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Runs on Instantiate, so the end animation is scheduled at once. Destruction comes one second
	/// later, giving "end" time to play.
	/// </summary>
	void Awake () {

		StartCoroutine(PlayAnim());
		Destroy(gameObject,time + 1);
	}

	// Update is called once per frame
	void Update () {
	
		// Restarts "loop" whenever playback stops, until PlayAnim clears the switch.
		if(animSwitch && !animation.isPlaying)
		{
			animation.Play("loop");
		}
	}

	IEnumerator PlayAnim()
	{
		yield return new WaitForSeconds(time);
		animation.Play("end");
		animSwitch = false;
	}
}
