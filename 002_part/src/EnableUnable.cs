/*
 * Each time the object is enabled, its MeshRenderer is shown, then hidden again after UnableTime
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class EnableUnable : MonoBehaviour
{
	private MeshRenderer MyRender;
	public float UnableTime = 0.5f;
	// Use this for initialization
	void Awake ()
	{
		// Cached in Awake because OnEnable, which uses it, runs before Start.
		MyRender = GetComponent<MeshRenderer>();
	}
	
	void OnEnable ()
	{
		MyRender.enabled = true;
		StartCoroutine(StartUnable());
		
	}
	IEnumerator StartUnable()
	{
		
		yield return new WaitForSeconds(UnableTime);
		
		MyRender.enabled = false;
	}
}
