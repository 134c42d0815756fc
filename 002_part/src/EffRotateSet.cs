using UnityEngine;

public class EffRotateSet : MonoBehaviour
{

	public GameObject target;
	// Use this for initialization
	void Start ()
	{
		// Copies target's rotation once; later turns of target are not followed.
		transform.rotation = target.transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
