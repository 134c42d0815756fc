/*
 * Drives a CharacterController with axis input, jump and gravity, plus mouse-held steps toward
 * four fixed headings chosen against a screen-third point.
 */
using UnityEngine;

public class move : MonoBehaviour {

	private Vector3 scrpos;
	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	
	private Vector3 moveDirection = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		// Point one third across and one third up the screen; for example, 1920x1080 gives (640,
		// 360).
		scrpos = new Vector3(Screen.width / 3, Screen.height / 3, 0);	
	}
	
	// Update is called once per frame
	void Update () {

		CharacterController controller = GetComponent<CharacterController>();
		if (controller.isGrounded) {
			moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			if (Input.GetButton("Jump"))
				moveDirection.y = jumpSpeed;
			
		}
		// Also applied in the air, where the x and z from the last grounded frame carry on.
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);

		// The blocks are not exclusive: a cursor right of and above the point runs two steps and
		// leaves the 325 heading.
		if(Input.GetMouseButton(0))
		{
			if(Input.mousePosition.x > scrpos.x)
			{
				transform.Translate(0, 0, 3 * Time.deltaTime);
				transform.rotation = Quaternion.Euler(0, 55, 0);
			}
		}

		if(Input.GetMouseButton(0))
		{
			if(Input.mousePosition.x < scrpos.x)
			{
				transform.Translate(0, 0, 3 * Time.deltaTime);
				transform.rotation = Quaternion.Euler(0, 240, 0);
			}
		}

		if(Input.GetMouseButton(0))
		{
			if(Input.mousePosition.y < scrpos.y)
			{
				transform.Translate(0, 0, 3 * Time.deltaTime);
				transform.rotation = Quaternion.Euler(0, 144, 0);
			}
		}

		if(Input.GetMouseButton(0))
		{
			if(Input.mousePosition.y > scrpos.y)
			{
				transform.Translate(0, 0, 3 * Time.deltaTime);
				transform.rotation = Quaternion.Euler(0, 325, 0);
			}
		}
	}
}
