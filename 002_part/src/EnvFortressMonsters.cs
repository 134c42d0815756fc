/*
 * Plays camera clips only while a linked trigger zone is active.
 */
using UnityEngine;

public class EnvFortressMonsters : MonoBehaviour {

	public GameObject eventController;
	private EventController colliderController;

	// Use this for initialization
	void Start () {

		colliderController = eventController.GetComponent<EventController>();
	}

	private void CameraShake(string animName)
	{
		// Null when eventController has no EventController component, and then nothing plays.
		if(colliderController != null && colliderController.mySwitch == true)
			Camera.main.animation.Play(animName);
	}
}
