/*
 * Drives a two-mode character: Update turns it toward mouseObj and sets a forward speed while the
 * left button is held left of the button column, then applies jump and gravity through the
 * CharacterController. OnGUI draws eight buttons in a right-hand column whose labels depend on
 * weaponAorB. TAB flips that flag, swaps meshes through A_B and destroys the tracked follow
 * effects, while the other buttons pulse Animator bools through AttackClick. The Add_, FootStep,
 * ChangeMaterial and CameraShake methods are not called within this class.
 */
using UnityEngine;
using System.Collections;

public class Hunter_Test : MonoBehaviour
{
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
		public Transform biu;
		public GameObject bodyG;
		public GameObject headG;
		public GameObject shouldL;
		public GameObject shouldR;
		public GameObject weaponG;
		public GameObject clawRMesh;
		public GameObject crossbowMesh;
		public GameObject clawLMesh;
		/// <summary>
		/// Each field holds the most recent follow effect for its slot, and a second Add_*_Follow
		/// call overwrites it, so the matching Del_ call destroys only the newest copy. effFollow_L
		/// is shared by the left weapon and left hand.
		/// </summary>
		GameObject effFollow_R;
		GameObject effFollow_L;
		GameObject effBody;
		GameObject effbiu;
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
		/// <summary>
		/// Layout values are set once in Start; screenHight is the row step and buttonWL the x of
		/// the right-hand button column.
		/// </summary>
		float screenWidth;
		float screenHight;
		float buttonWidth;
		float buttonHight;
		float buttonWL;
		//控制
		Animator ani;
		Vector3 LocationA = new Vector3 (0, 0, 0);
		Vector3 LocationB = new Vector3 (0, 0, 0);

		//材质设置
		Material mat1;
		Material mat2;
		Material mat3;
		Material mat4;
		Material mat5;

		void Start ()
		{

				// Caches each piece's current material so ChangeMaterialOver can restore it after
				// ChangeMaterial; Start must run before any restore.
				mat1 = bodyG.renderer.material;
				mat2 = headG.renderer.material;
				mat3 = shouldL.renderer.material;
				mat4 = shouldR.renderer.material;
				mat5 = weaponG.renderer.material;
				screenWidth = Screen.width;
				// Screen sizes are ints, so these divide before widening to float: at 1920 by
				// 1080, rows are 135 high, buttons 147 wide and the column starts at x 1773.
				screenHight = Screen.height / 8;
				buttonWidth = Screen.width / 13;
				buttonHight = Screen.height / 8;
				buttonWL = screenWidth - buttonWidth;
				Debug.Log (buttonWidth);
				Debug.Log (buttonHight);
				ani = GetComponent<Animator> ();
				A_B (true);
		}

		void Update ()
		{
				dist = Vector3.Distance (mouseObj.position, transform.position);
				if (move) {
						// When the cursor is at or right of twelve button widths (1764 at 1920
						// wide), this block is skipped, so go and the run bool keep their previous
						// values.
						if (Input.mousePosition.x < buttonWidth * 12){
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
				if (weaponAorB) {
						// Row 0 is TAB in both modes: it flips weaponAorB, drives the switch_idle
						// bool, swaps the visible meshes and destroys the three tracked follow
						// effects.
						if (GUI.Button (new Rect (buttonWL, screenHight * 0, buttonWidth, buttonHight), "TAB")) {
								weaponAorB = false;
								ani.SetBool ("switch_idle", true);
								A_B (false);
								Del_Body_Eff_Follow ();
								Del_WeaponL_Eff_Follow ();
								Del_WeaponR_Eff_Follow ();
						}

						// Rows 1 to 6 each start an AttackClick for one skill bool, and every
						// click starts its own coroutine, so overlapping clicks on one skill let
						// the earliest to finish clear the bool.
						if (GUI.Button (new Rect (buttonWL, screenHight * 1, buttonWidth, buttonHight), "伏击\n skill_1")) {
								StartCoroutine (AttackClick ("skill_1", 0f));
						}
		
						if (GUI.Button (new Rect (buttonWL, screenHight * 2, buttonWidth, buttonHight), "恶魔之击\n skill_2")) {
								StartCoroutine (AttackClick ("skill_2", 0f));
						}
			
						if (GUI.Button (new Rect (buttonWL, screenHight * 3, buttonWidth, buttonHight), "死神之镰\n skill_3")) {
								StartCoroutine (AttackClick ("skill_3", 0f));
						}		
						if (GUI.Button (new Rect (buttonWL, screenHight * 4, buttonWidth, buttonHight), "死亡螺旋\n skill_4")) {
								StartCoroutine (AttackClick ("skill_4", 0f));
						}		
						if (GUI.Button (new Rect (buttonWL, screenHight * 5, buttonWidth, buttonHight), "兽化\n skill_5")) {
								StartCoroutine (AttackClick ("skill_5", 0.3f));
						}
						if (GUI.Button (new Rect (buttonWL, screenHight * 6, buttonWidth, buttonHight), "暗影恢复\n skill_12")) {
								StartCoroutine (AttackClick ("skill_12", 0.3f));
						}
						if (GUI.Button (new Rect (buttonWL, screenHight * 7, buttonWidth, buttonHight), "ATTACK")) {
								// The attack bool stays true for 2 seconds here, and attack_1 for
								// 2.5 seconds in the other mode.
								StartCoroutine (AttackClick ("attack", 2f));
						}
				} else if (!weaponAorB) {
						if (GUI.Button (new Rect (buttonWL, screenHight * 0, buttonWidth, buttonHight), "TAB")) {
								weaponAorB = true;
								ani.SetBool ("switch_idle", false);
								A_B (true);
								Del_Body_Eff_Follow ();
								Del_WeaponL_Eff_Follow ();
								Del_WeaponR_Eff_Follow ();
						}

						if (GUI.Button (new Rect (buttonWL, screenHight * 1, buttonWidth, buttonHight), "瞄准\n skill_6")) {
								StartCoroutine (AttackClick ("skill_6", 0f));
						}
		
						if (GUI.Button (new Rect (buttonWL, screenHight * 2, buttonWidth, buttonHight), "追嗜箭\n skill_7")) {
								StartCoroutine (AttackClick ("skill_7", 0f));
						}
			
						if (GUI.Button (new Rect (buttonWL, screenHight * 3, buttonWidth, buttonHight), "连射\n skill_8")) {
								StartCoroutine (AttackClick ("skill_8", 0f));
						}		
						if (GUI.Button (new Rect (buttonWL, screenHight * 4, buttonWidth, buttonHight), "闪身射击\n skill_9")) {
								StartCoroutine (AttackClick ("skill_9", 0.3f));
						}		
						if (GUI.Button (new Rect (buttonWL, screenHight * 5, buttonWidth, buttonHight), "怨灵复仇\n skill_10")) {
								StartCoroutine (AttackClick ("skill_10", 0f));
						}
						if (GUI.Button (new Rect (buttonWL, screenHight * 6, buttonWidth, buttonHight), "准备就绪\n skill_13")) {
								StartCoroutine (AttackClick ("skill_13", 0f));
						}
						if (GUI.Button (new Rect (buttonWL, screenHight * 7, buttonWidth, buttonHight), "ATTACK")) {
								StartCoroutine (AttackClick ("attack_1", 2.5f));
						}
				}
		}

		/// <summary>
		/// Raises the named Animator bool, waits time seconds, then lowers it; the Animator needs a
		/// bool parameter of that name, and the logs show the value after each change.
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
		/// true shows both claw meshes and hides the crossbow; false does the reverse.
		/// </summary>
		void A_B (bool on)
		{ 
				if (!on) {
						crossbowMesh.GetComponent<MeshRenderer> ().enabled = true;
						clawRMesh.GetComponent<MeshRenderer> ().enabled = false;
						clawLMesh.GetComponent<MeshRenderer> ().enabled = false;
				} else if (on) {
						crossbowMesh.GetComponent<MeshRenderer> ().enabled = false;
						clawRMesh.GetComponent<MeshRenderer> ().enabled = true;
						clawLMesh.GetComponent<MeshRenderer> ().enabled = true;
				}
		}
//动作事件
		void AddFootStepEffect (int LorR)
		{
				// 1 spawns effect[0] at the right foot and 2 at the left; any other value spawns
				// nothing. Rotation is identity, not the character's.
				switch (LorR) {
				case 1:
						DKArtPool.Instantiate (effect [0], rightFoot.transform.position, Quaternion.identity);
						break;
				case 2: 
						DKArtPool.Instantiate (effect [0], leftFoot.transform.position, Quaternion.identity);
						break;

				}
		}

		/// <summary>
		/// audioPlayer must carry an AudioSource, since the returned object's audio component is
		/// given the clip and played.
		/// </summary>
		void AddAudioPlayer (AudioClip audioClip)
		{
				GameObject audioplayer = DKArtPool.Instantiate (audioPlayer, transform.position, transform.rotation);
				audioplayer.audio.clip = audioClip;
				audioplayer.audio.Play();
 		}

		void FootStep ()
		{
				// Random.value lies in 0 to 1 and the two tests are complementary, so exactly one
				// clip plays, each about half the time.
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
		/// Follow variants parent the spawned effect to the anchor so it moves with that bone, and
		/// keep the reference for the Del_ methods.
		/// </summary>
		void Add_Body_Eff_Follow (GameObject eff)
		{
				effBody = DKArtPool.Instantiate (eff, body.position, body.rotation);
				effBody.transform.parent = body.transform;

		}

		void Add_Root_Eff (GameObject eff)
		{
				// Uses root's horizontal position but the character's own height: with root at (2,
				// 5, 3) and the character at y 0, the effect spawns at (2, 0, 3).
				DKArtPool.Instantiate (eff, new Vector3 (root.position.x, transform.position.y, root.position.z), transform.rotation);
		}

		/// <summary>
		/// Non-follow weapon and biu effects take body's rotation rather than the anchor's and stay
		/// unparented.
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
				// Shares effFollow_L with Add_WeaponL_Eff_Follow, so whichever ran last is what
				// Del_WeaponL_Eff_Follow destroys.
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

		void Add_Biu_Eff (GameObject eff)
		{
				DKArtPool.Instantiate (eff, biu.position, body.rotation);
		}

		void Add_Biu_Eff_Follow (GameObject eff)
		{
				effbiu = DKArtPool.Instantiate (eff, biu.position, body.rotation);
				effbiu.transform.parent = biu.transform;
		}

		/// <summary>
		/// Puts one material on all five pieces; ChangeMaterialOver undoes this from the values
		/// cached in Start.
		/// </summary>
		void ChangeMaterial (Material mat)
		{
				bodyG.renderer.material = mat;
				headG.renderer.material = mat;
				shouldL.renderer.material = mat;
				shouldR.renderer.material = mat;
				weaponG.renderer.material = mat;
		}

		void ChangeMaterialOver ()
		{
				bodyG.renderer.material = mat1;
				headG.renderer.material = mat2;
				shouldL.renderer.material = mat3;
				shouldR.renderer.material = mat4;
				weaponG.renderer.material = mat5;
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

		void CameraShake ()
		{
				mainCamera.animation.Play ("shake_01");
		}

}
