/*
 * Turns the object to face the main camera on Awake, optionally every frame; with lockRotationY,
 * Start keeps only the new yaw and restores the starting pitch and roll.
 */
using UnityEngine;

public class LookAtMainCamera : MonoBehaviour {
	
	public bool update;
	public bool lockRotationY;
	
	private GameObject mainCamera;
	private Quaternion startRotaion;
	
	void Awake () {
		startRotaion = transform.rotation;
		
		mainCamera = Camera.mainCamera.gameObject;
		transform.LookAt(mainCamera.transform);
	}
	
	// Use this for initialization
	void Start () {
		
		if(lockRotationY){

			transform.rotation = Quaternion.Euler(startRotaion.eulerAngles.x, transform.eulerAngles.y, startRotaion.eulerAngles.z);
			
		}
	}
	
	void Update () {
		if(update)
			transform.LookAt(mainCamera.transform);
	}
}
