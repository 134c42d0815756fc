using UnityEngine;
using System.Collections;

public class LightStrike : MonoBehaviour {

	public float time = 0.3f;
	public float waitTime = 6.0f;
	bool go = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Only one flash cycle runs at a time, because the coroutine clears go immediately and
		// sets it again only at the end.
		if(go)StartCoroutine(DoSomething());

	}

	IEnumerator DoSomething(){

		go = false;
		renderer.enabled = true;
		// The light is visible for a random 0 to time seconds, then hidden for a random 0 to
		// waitTime seconds.
		yield return new WaitForSeconds(Random.value * time);
		renderer.enabled = false;
		yield return new WaitForSeconds(Random.value * waitTime);
		
		go = true;
	}
}
