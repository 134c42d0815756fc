using UnityEngine;

public class EffectMove : MonoBehaviour {
	
	public float x;
	public float y;
	public float z;
	
	public float rx;
	public float ry;
	public float rz;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Units and degrees per second in local space. All-zero rotation skips the Rotate call.
		transform.Translate(x*Time.deltaTime,y*Time.deltaTime,z*Time.deltaTime);
		
		if(!(rx==0&&ry==0&&rz==0)){
			
			transform.Rotate(rx*Time.deltaTime,ry*Time.deltaTime,rz*Time.deltaTime);
		}
		
	}
}
