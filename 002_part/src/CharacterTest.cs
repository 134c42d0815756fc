/*
 * Turns a legacy-Animation character toward target and moves it forward while the left mouse
 * button is held, plays clips chosen by key, and applies jump and gravity through a
 * CharacterController each frame. ShakeEvent and AddEff map integer codes to camera shakes and
 * spawned effects.
 */
using UnityEngine;

public class CharacterTest : MonoBehaviour {
	public float speed = 160.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public GameObject myCube;
	public AnimationClip[] anim;
	public Transform target;
	public GameObject mainCamera;
	public GameObject[] eff;
	Vector3 moveDirection = Vector3.zero;
	float go;
	float dist;
	string animi;
	string anim1;
	string anim2;
	string anim3;
	bool button;

	void Awake ()
	{
	
		// animi starts equal to anim2, so the first Q press switches it to anim1; anim needs at
		// least seven entries because Update also plays anim[5] and anim[6].
		animi = anim [1].name;
		anim1 = anim [0].name;
		anim2 = anim [1].name;
		anim3 = anim [2].name;
	
	}

	void Update (){
		dist = Vector3.Distance (target.position, transform.position);
		if (Input.GetKeyDown (KeyCode.Q)) {
				
				if (animi == anim1) {
						animi = anim2;
						Debug.Log (animi);
				} else if (animi == anim2) {
						animi = anim1;
						Debug.Log (animi);
				}
		
		}
		if (Input.GetKey (KeyCode.Alpha1)) {
				animation.Play(anim[5].name);
		// Holding 1 or 2 overrides movement.
		} else if (Input.GetKey (KeyCode.Alpha2)) {
				animation.Play(anim[6].name);
		} else if (!button && Input.GetMouseButton (0) && dist > 1.0f) {
					
					transform.LookAt (target, Vector3.up);
					
					// Speed in units per second along local forward; once within 1 unit of target
					// the else branch sets it back to 0.
					go = speed;
						animation.Play (animi);					
					
		} else {
						go = 0;
						animation.CrossFade("ready_attack_1");
		}
	



		CharacterController controller = GetComponent<CharacterController>();
		if (controller.isGrounded) {
				moveDirection =new Vector3(0,0,go);
			moveDirection = transform.TransformDirection(moveDirection);
			
		    if (Input.GetButton("Jump"))
		        moveDirection.y = jumpSpeed;
		 		
		}
		// Gravity accumulates each frame and is reset only when the grounded branch rebuilds
		// moveDirection: at gravity 20 and 60 frames per second, y drops about 0.33 per frame.
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
//物理刚体结束
}
	
	void ShakeEvent (int shake)
	{
		switch (shake) {
		
		case 1: 
				mainCamera.animation.Play ("shake_01");
				break;
		case 2: 
				mainCamera.animation.Play ("shake_02");
				break;
		case 3:
				mainCamera.animation.Play ("shake_03");
				break;
		}
	}
	
	void AddEff (int effInt)
	{
		// Codes 0 to 8 index eff directly, so eff needs nine entries; any other code spawns
		// nothing.
		switch (effInt) {
		case 0:
			Instantiate (eff [0], transform.position, transform.rotation);
			break;
		case 1: 
				Instantiate (eff [1], transform.position, transform.rotation);
				break;
		case 2:
				Instantiate (eff [2], transform.position, transform.rotation);
				break;
		case 3: 
				Instantiate (eff [3], transform.position, transform.rotation);
				break;
		case 4:
				Instantiate (eff [4], transform.position, transform.rotation);
				break;
		case 5: 
				Instantiate (eff [5], transform.position, transform.rotation);
				break;
		case 6:
				Instantiate (eff [6], transform.position, transform.rotation);
				break;
		case 7: 
				Instantiate (eff [7], transform.position, transform.rotation);
				break;
		case 8:
				Instantiate (eff [8], transform.position, transform.rotation);
				break;
		}
	}
		

	
}
