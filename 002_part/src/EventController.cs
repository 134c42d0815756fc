/*
 * Sets mySwitch true when a layer 8 collider enters this trigger and false when one leaves.
 */
using UnityEngine;

public class EventController : MonoBehaviour {

	public bool mySwitch = false;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			mySwitch = true;
			Debug.Log(mySwitch);
		}
	}

	void OnTriggerExit(Collider other)
	{
		// One exit clears the flag even if another layer 8 collider is still inside.
		if(other.gameObject.layer == 8)
		{
			mySwitch = false;
			Debug.Log(mySwitch);
		}
	}
}
