/*
 * Lets a tester trigger effects from the keyboard: keys 1, 2 and 3 play the "begin", "loop" and
 * "end" clips on the target's legacy animation, and each letter key spawns its own prefab.
 */
using UnityEngine;

public class BuffTest : MonoBehaviour {

	public GameObject target;
	
	public GameObject ObjQ;
	public GameObject ObjW;
	public GameObject ObjE;
	
	public GameObject ObjA;
	public GameObject ObjS;
	public GameObject ObjD;
	
	public GameObject ObjZ;
	public GameObject ObjX;
	public GameObject ObjC;

	public GameObject ObjR;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// GetKeyDown is true only on the press frame, so holding a key acts once, while keys
		// pressed together each act.
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			target.animation.Play("begin");
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			target.animation.Play("loop");
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			target.animation.Play("end");
		}

		if (Input.GetKeyDown(KeyCode.Q))
		{
			// Each copy keeps the prefab's stored position and rotation.
			Instantiate(ObjQ);
		}
		if (Input.GetKeyDown(KeyCode.W))
		{
			Instantiate(ObjW);
		}
		if (Input.GetKeyDown(KeyCode.E))
		{
			Instantiate(ObjE);
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			Instantiate(ObjA);
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			Instantiate(ObjS);
		}
		if (Input.GetKeyDown(KeyCode.D))
		{
			Instantiate(ObjD);
		}
		if (Input.GetKeyDown(KeyCode.Z))
		{
			Instantiate(ObjZ);
		}
		if (Input.GetKeyDown(KeyCode.X))
		{
			Instantiate(ObjX);
		}
		if (Input.GetKeyDown(KeyCode.C))
		{
			Instantiate(ObjC);
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			Instantiate(ObjR);
		}
	}
}
