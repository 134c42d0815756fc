using UnityEngine;

public class RotateSelf : MonoBehaviour {

	public Vector3 m_RotSpeed = new Vector3(0, 0, 0);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Speed is in degrees per second, so scaling by deltaTime keeps the spin rate independent
		// of frame rate.
		transform.Rotate(m_RotSpeed*Time.deltaTime);
	}
}
