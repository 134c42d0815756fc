using UnityEngine;
using System.Collections;

public class ParticleDestroy : MonoBehaviour {

	public float delay=0;
	public int number =0;
	ParticleSystem myParticle;
	// Use this for initialization
	void Start () {
	
		myParticle = gameObject.GetComponent<ParticleSystem>();
		StartCoroutine(Delay());
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	
	IEnumerator Delay(){

		yield return new WaitForSeconds(delay);
		// Mathf.Lerp clamps t to 1, so after delay seconds the emission rate simply becomes
		// number.
		myParticle.emissionRate = Mathf.Lerp(50,number,5);
	}
}
