/*
 * Spawns effect[i] at effectPosition[i] through DKArtPool, one after another, on Start and on each
 * StartParticle call.
 */
using UnityEngine;
using System.Collections;

public class EffectTime : MonoBehaviour {
	
	public GameObject[] effect; 
	public float[] effectTime;
	public Transform[] effectPosition;
	public float[] scale;
	
	void  Start (){
		StartCoroutine(InsEffect());
	}	
	
	void StartParticle()
	{
		StartCoroutine(InsEffect());		
	}

	IEnumerator InsEffect (){	
		
		for(int i=0;i<effect.Length;i++){
			// Delays add up: times 0.5 and 1 spawn at 0.5 and 1.5 seconds.
			yield return new WaitForSeconds (effectTime[i]);
			GameObject obj = DKArtPool.Instantiate(effect[i],effectPosition[i].position,effectPosition[i].rotation);
			
			// An empty scale array keeps the prefab scale; otherwise it needs an entry for each
			// effect.
			if(scale.Length > 0)
				obj.transform.localScale = new Vector3(1*scale[i],1*scale[i],1*scale[i]);
		}		
	}
}
