/*
 * Turns a character toward mouseObj and moves it forward while the left button is held, with jump
 * and gravity through a CharacterController, and provides methods that spawn effects and sounds at
 * body anchors. Start computes a right-column button layout, but OnGUI draws nothing and
 * weaponAorB is never changed, so only the run_1 bool is driven and the mesh chosen in Start stays
 * shown.
 */
using UnityEngine;
using System.Collections;

public class Mage_Test : MonoBehaviour {
		public GameObject weaponEff;
		public GameObject mainCamera;
		//actor
		public Transform body;
		public Transform head;
		public Transform rightHand;
		public Transform leftHand;
		public Transform chest;
		public Transform rightFoot;
		public Transform leftFoot;
		public Transform rightWeapon;
		public Transform leftWeapon;
		public GameObject mozhangMesh;
		public GameObject fazhangMesh;
		public GameObject faqiuMesh;
		GameObject effFollow_R;
		GameObject effFollow_L;
		GameObject effBody;
		public GameObject[] effect;
		public AudioClip[] audioClip;
		public GameObject audioPlayer;
		//物理移动和方向
		public float speed = 3.8f;
		public float jumpSpeed = 8.0f;
		public float gravity = 20.0f;
		public Transform mouseObj;
		public GameObject camera;
		public Transform root;
		Vector3 moveDirection = Vector3.zero;
		public GameObject weapon;
		public GameObject shield;
		bool move = true;
		float go;
		bool weaponAorB = true;
		float dist;
		float screenWidth;
		float screenHight;
		float buttonWidth;
		float buttonHight;
		float buttonWL;
		//控制
		Animator ani;
		Vector3 LocationA = new Vector3 (0, 0, 0);
		Vector3 LocationB = new Vector3 (0, 0, 0);

		void Start ()
		{
				screenWidth = Screen.width;
				// Integer division happens before the float store: a 1920 by 1080 screen gives
				// 147-wide buttons, so movement clicks need x below 1764.
				screenHight = Screen.height / 8;
				buttonWidth = Screen.width / 13;
				buttonHight = Screen.height / 8;
				buttonWL = screenWidth - buttonWidth;
				Debug.Log (buttonWidth);
				Debug.Log (buttonHight);
				ani = GetComponent<Animator> ();

				// true shows fazhangMesh and hides the other two meshes.
				FaZhangOrMoZhang (true);
		}

		void Update ()
		{
				dist = Vector3.Distance (mouseObj.position, transform.position);
				if (move) {
						// The right 1/13 of the screen is excluded from movement clicks, even
						// though this class draws no buttons there; a release anywhere stops the run.
						if (Input.mousePosition.x < buttonWidth * 12 || !Input.GetMouseButton (0)) {
								// Holding the button more than 1 unit from mouseObj faces the
								// character toward it and runs; otherwise go drops to 0 and the
								// run bool clears.
								if (Input.GetMouseButton (0) && dist > 1.0f) {
				
										transform.LookAt (mouseObj, Vector3.up);
					
										go = speed;

										if (weaponAorB) {
												ani.SetBool ("run_1", true);
										} else if (!weaponAorB) {
												ani.SetBool ("run_2", true);
										}
					
										
								} else {
										go = 0;
										if (weaponAorB) {
												ani.SetBool ("run_1", false);
										} else if (!weaponAorB) {
												ani.SetBool ("run_2", false);
										}

								}
			
						}
				}
				CharacterController controller = GetComponent<CharacterController> ();
				// Horizontal velocity is rebuilt only when grounded, so airborne frames keep the
				// last direction while gravity lowers y, by about 0.33 per frame at gravity 20 and
				// 60 frames per second.
				if (controller.isGrounded) {
						moveDirection = new Vector3 (0, 0, go);
						moveDirection = transform.TransformDirection (moveDirection);
						if (Input.GetButton ("Jump")) {
								moveDirection.y = jumpSpeed;
						}
				}
				moveDirection.y -= gravity * Time.deltaTime;
				controller.Move (moveDirection * Time.deltaTime);
		}
//updata end
		void OnGUI ()
		{
		}

		/// <summary>
		/// Pulses the named Animator bool for time seconds; nothing in this class starts it.
		/// </summary>
		IEnumerator AttackClick (string name, float  time)
		{
				ani.SetBool (name, true);
				Debug.Log (name + ":" + ani.GetBool (name));
				yield return new WaitForSeconds (time);
				ani.SetBool (name, false);
				Debug.Log (name + ":" + ani.GetBool (name));
		
		}

		/// <summary>
		/// false is the reverse: fazhangMesh hidden and the other two shown.
		/// </summary>
		void FaZhangOrMoZhang (bool on)
		{ 
				if (on) {
						fazhangMesh.GetComponent<MeshRenderer> ().enabled = true;
						mozhangMesh.GetComponent<MeshRenderer> ().enabled = false;
						faqiuMesh.GetComponent<MeshRenderer> ().enabled = false;
				} else if (!on) {
						fazhangMesh.GetComponent<MeshRenderer> ().enabled = false;
						mozhangMesh.GetComponent<MeshRenderer> ().enabled = true;
						faqiuMesh.GetComponent<MeshRenderer> ().enabled = true;
				}
		}
		//动作事件
		void AddFootStepEffect (int LorR)
		{
				// 1 is the right foot and 2 the left; other values spawn nothing, and effect needs
				// at least one entry.
				switch (LorR) {
				case 1:
						DKArtPool.Instantiate (effect [0], rightFoot.transform.position, Quaternion.identity);
						break;
				case 2: 
						DKArtPool.Instantiate (effect [0], leftFoot.transform.position, Quaternion.identity);
						break;
			
				}
		}
		
		void AddAudioPlayer (AudioClip audioClip)
		{
				GameObject audioplayer = DKArtPool.Instantiate (audioPlayer, transform.position, transform.rotation);
				audioplayer.audio.clip = audioClip;
				audioplayer.audio.Play ();
 
		}

		void FootStep ()
		{
				// The two tests cover all of 0 to 1, so exactly one of the two clips plays per
				// step.
				float prob = UnityEngine.Random.value;
				if (prob >= 0.5f) {
						AddAudioPlayer (audioClip [0]);
				}
				if (prob < 0.5f) {
						AddAudioPlayer (audioClip [1]);
				}
		}

		void AddEffect (GameObject eff)
		{
				DKArtPool.Instantiate (eff, transform.position, transform.rotation);
			
		}
	
		void Add_Body_Eff (GameObject eff)
		{
				DKArtPool.Instantiate (eff, transform.position, transform.rotation);
			
		}

		/// <summary>
		/// Follow variants parent the spawn to the anchor and keep its reference; a later call
		/// overwrites it, so Del_ destroys only the newest.
		/// </summary>
		void Add_Body_Eff_Follow (GameObject eff)
		{
				effBody = DKArtPool.Instantiate (eff, body.position, body.rotation);
				effBody.transform.parent = body.transform;
			
		}
	

		/// <summary>
		/// The unparented weapon effects use body's rotation, not the weapon's.
		/// </summary>
		void Add_WeaponR_Eff (GameObject eff)
		{
				DKArtPool.Instantiate (eff, rightWeapon.position, body.rotation);
			
		}
		void Add_WeaponR_Eff_Follow (GameObject eff)
		{
				effFollow_R = DKArtPool.Instantiate (eff, rightWeapon.position, rightWeapon.rotation);
				effFollow_R.transform.parent = rightWeapon.transform;
		}

		void Add_WeaponL_Eff_Follow (GameObject eff)
		{
				effFollow_L = DKArtPool.Instantiate (eff, leftWeapon.position, leftWeapon.rotation);
				effFollow_L.transform.parent = leftWeapon.transform;
		}
	
		void Add_WeaponL_Eff (GameObject eff)
		{
				DKArtPool.Instantiate (eff, leftWeapon.position, body.rotation);
		}

		void Add_HandL_Eff_Follow (GameObject eff)
		{
				// Writes the same effFollow_L as the left weapon follow, so Del_WeaponL_Eff_Follow
				// removes whichever ran last.
				effFollow_L = DKArtPool.Instantiate (eff, leftHand.position, leftHand.rotation);
				effFollow_L.transform.parent = leftHand.transform;
		}

	

		void Add_HandL_Eff (GameObject eff)
		{
				DKArtPool.Instantiate (eff, leftHand.position, transform.rotation);
		}
	
		void Add_HandR_Eff_Follow (GameObject eff)
		{
				effFollow_R = DKArtPool.Instantiate (eff, rightHand.position, rightHand.rotation);
				effFollow_R.transform.parent = rightHand.transform;
		}
	



		void Del_WeaponL_Eff_Follow ()
		{
				Destroy (this.effFollow_L);
		}

		void Del_WeaponR_Eff_Follow ()
		{
				Destroy (this.effFollow_R);
		}

		void Del_Body_Eff_Follow ()
		{
				Destroy (this.effBody);
		}

		/// <summary>
		/// Plays shake_01 on mainCamera's legacy Animation component, which must hold that clip.
		/// </summary>
		void CameraShake ()
		{
				mainCamera.animation.Play ("shake_01");
		}

}
