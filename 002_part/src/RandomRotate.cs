/*
 * Spins the object about its Y axis at speedRotate degrees per second. After each random wait of
 * up to time seconds, it reverses direction with a new random magnitude of up to speed.
 */
using UnityEngine;
using System.Collections;

public class RandomRotate : MonoBehaviour {


	public float speed = 50.0f;
	public float time = 20.0f;
	
	bool start = true;
	float speedRotate = 10.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(start)StartCoroutine(RandomTime());
		
		RandomR(speedRotate);

	}
	
	void RandomR(float value){
	
		transform.Rotate(0, value*Time.deltaTime, 0);
		
	}
	
	IEnumerator RandomTime(){
		
		float speedTemp = speedRotate;
		start = false;
		yield return new WaitForSeconds(Random.value * time);
		
		// Uses the sign captured before the wait. A speed of exactly 0 passes both tests, so the
		// second one wins and the new speed is positive.
		if(speedTemp>=0)speedRotate = Random.value * speed * -1.0f;
		
		if(speedTemp<=0)speedRotate = Random.value * speed * 1.0f;
		
		start = true;
		
	}
}
