using UnityEngine;

public class RadomRotation : MonoBehaviour {

	public float range;
	
	private Vector3 hunter =new Vector3(0,0,0);
	
	// Use this for initialization
	void Start () {
		
		// Needs a root object at this path in the scene.
		hunter = GameObject.Find("/Hunter_test/Hunter").transform.localRotation.eulerAngles;
		
		// Yaw is Hunter's y plus or minus range*90; range 1 gives plus or minus 90 degrees.
		transform.rotation = Quaternion.Euler(0,Random.value*range*180 -  range*180/2 + hunter.y,0);
		
		Debug.Log("hunter_P ="+hunter);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
