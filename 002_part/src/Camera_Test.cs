using UnityEngine;

/// <summary>
/// Follows the root horizontally and the character vertically; the target and damping fields are
/// not read here.
/// </summary>
public class Camera_Test : MonoBehaviour {	
	public Transform target;
	public Transform chr;
	public Transform root;
	public float damping = 10.0F;
	// Update is called once per frame
	void  Update (){
		transform.position = new Vector3(root.position.x,chr.position.y,root.position.z);
	}
}
