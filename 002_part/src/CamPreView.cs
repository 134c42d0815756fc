/*
 * Each LateUpdate places the main camera LookDistance units back from this object along the
 * LookDir rotation, with the same rotation.
 */
using UnityEngine;

public class CamPreView : MonoBehaviour
{
	private Transform _FollowObj;
	
	public Transform CameraTran;
	
	public Vector3 LookDir = new Vector3(45, 0, 0);
	public float LookDistance =8;
	// Use this for initialization
	void Start ()
	{
		CameraTran = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void LateUpdate ()
	{
		if (CameraTran != null)
		{
			Quaternion rot = Quaternion.Euler(LookDir);
			Vector3 pos = rot * Vector3.forward;
			// With LookDir (45,0,0) and distance 8, the rotated forward is about (0,-0.71,0.71),
			// giving an offset of about (0,5.66,-5.66), which is above and behind.
			pos = -pos * LookDistance;
			pos += transform.position;
			CameraTran.position = pos;
			CameraTran.rotation = rot;
		}
	}
}
