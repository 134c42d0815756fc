/*
 * Keeps the camera object across scene loads and attaches CameraManager by name.
 */
using UnityEngine;
using ALVITIA;

public class DKGameMainCamera : DKMonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	private void Start()
	{
		gameObject.AddDKComponent("CameraManager");
	}

	void Update()
	{
	}
}
