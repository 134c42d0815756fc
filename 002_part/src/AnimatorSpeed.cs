using UnityEngine;

public class AnimatorSpeed : MonoBehaviour {

	public float speed = 0.5f;

	// Use this for initialization
	void Start () {
		// Set once in Start; later edits to the field have no effect.
		GetComponent<Animator>().speed = speed;
	}

	void Update () {
	}
}
