/*
 * Each time the object is enabled, looks up the rain object by hierarchy path and, if it is found,
 * plays its rain_slow clip after a 0.43-second wait.
 */
using UnityEngine;
using System.Collections;

public class RainDrop : MonoBehaviour {

	public GameObject rain;

	void OnEnable()
	{
		Debug.Log("OnEnable");

		rain = GameObject.Find("plane_effect_rain/plane_effect_rain");
		if(rain == null)
		{
			Debug.Log("Can not Find rain");
		}else{
			StartCoroutine(PlayAnimation());
		}
	}

	IEnumerator PlayAnimation(){

		Animation anim = rain.GetComponent<Animation>();

		yield return new WaitForSeconds(0.43f);
		anim.Play("rain_slow");

	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
