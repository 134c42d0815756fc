using UnityEngine;

public class Position_Follow : MonoBehaviour {
	
	public Transform character;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Copies position only, every frame; rotation is left alone.
		transform.position = character.position;
		
	}
}
