/*
 * Moves a character toward mouseObj with a CharacterController while the left mouse button is
 * held, and draws a right-hand column of GUI buttons that switch between two weapon stances and
 * play skill clips. Update and OnGUI share the weaponAorB flag, which picks the run and ready
 * clips and which six skill buttons appear. Each skill button stores root.position in LocationA,
 * and RPosition later shifts the object by how far root has drifted since then. The move flag, set
 * through MoveEvent, gates all mouse steering.
 */
using UnityEngine;

public class KhelbenSkillTest: MonoBehaviour  {

	public Transform mouseObj;
	public GameObject camera;
	public Transform root;
	public GameObject weapon;
	public GameObject shield;
    public float speed = 3.8f;
    public float jumpSpeed = 8f;
    public float gravity = 20f;
	float go; 
	float dist;
    float screenWidth;
    float screenHight;
	float buttonWidth;
	float buttonHight;
	float buttonWL;

	bool move = true;
	bool weaponAorB = true;

	Vector3 LocationA = new Vector3(0,0,0);
	Vector3 LocationB = new Vector3(0,0,0);

	private Vector3 moveDirection = Vector3.zero;

	// Use this for initialization
	void Start () {

		shield.renderer.enabled = false;
		screenWidth = Screen.width ;
		// Vertical step for the button column: buttons sit at 1 to 7 times this value, so an
		// 800-pixel screen height puts their tops at 100 through 700.
		screenHight = Screen.height/8;

		// The integer division happens before the float conversion, so a 1280-pixel width gives
		// 98, not 98.46.
		buttonWidth = Screen.width/13;
		buttonHight = Screen.height/8;
		buttonWL = screenWidth - buttonWidth;

		Debug.Log(buttonWidth);
		Debug.Log(buttonHight);
		weapon.transform.localScale = new Vector3(1f,1f,1f);
		
	}
	
	// Update is called once per frame
	void Update () {

		dist = Vector3.Distance (mouseObj.position, transform.position);
		
		if(move)
		{

			// Clicks in the rightmost thirteenth, where the buttons are drawn, do not steer: at
			// 1280 wide the limit is 98 * 12 = 1176, and the button column starts at 1182.
			if(Input.mousePosition.x < buttonWidth*12)
			{
				if(Input.GetMouseButton(0) && dist > 1f)
				{

					transform.LookAt(mouseObj, Vector3.up);
					go = speed;

					if(weaponAorB)
					{
						animation.Play("run_2");
					}else if(!weaponAorB){
						animation.Play("run_3");
					}

				}else{
					go =0;
					if(weaponAorB)
					{
						animation.CrossFade("ready_attack_1",0.15f);
					}else if(!weaponAorB){
					
						animation.CrossFade("ready_attack_2",0.15f);
					}

				}
			
			}

			// Once a skill clip has finished and nothing is playing, the character stops and falls
			// back to the current stance's ready pose.
			if(!animation.isPlaying)
			{
				go=0f;
				if(weaponAorB)
				{
					animation.CrossFade("ready_attack_1",0.15f);
				}else if(!weaponAorB){
					animation.CrossFade("ready_attack_2",0.15f);
				}

			}

		}

		CharacterController controller = GetComponent<CharacterController>();
		// Horizontal motion and jumps are set only while grounded; in the air the last
		// moveDirection is kept and only gravity changes it.
		if (controller.isGrounded) {
			moveDirection = new Vector3(0, 0, go);
			moveDirection = transform.TransformDirection(moveDirection);
			if (Input.GetButton ("Jump"))
				moveDirection.y = jumpSpeed;
			
		}
		// Gravity is applied every frame, grounded or not, so vertical speed builds up; at 60 fps
		// y drops by about 0.33 each frame.
		moveDirection.y -= gravity * Time.deltaTime;

		controller.Move(moveDirection * Time.deltaTime);

	}

	void OnGUI()
	{

		if(weaponAorB)
		{
			if( GUI.Button(new Rect(buttonWL,screenHight,buttonWidth,buttonHight), "双手剑\n 点击切换"))
			{
				weapon.transform.localScale = new Vector3(0.75f,0.75f,0.7f);
				shield.renderer.enabled = true;
				weaponAorB = false;
				
				animation.CrossFade("ready_attack_2",0.15f);	

			}
		
			if( GUI.Button(new Rect(buttonWL,screenHight*2,buttonWidth,buttonHight), "弧形斩\n skill_5"))
			{		
				LocationA = root.position;
				animation.Play("skill_5");
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*3,buttonWidth,buttonHight), "怒吼\n skill_2"))
			{
				LocationA = root.position;
				animation.Play("skill_2");
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*4,buttonWidth,buttonHight), "突进斩击\n skill_3"))
			{	
				LocationA = root.position;
				animation.Play("skill_3");
				
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*5,buttonWidth,buttonHight), "重斩\n skill_6"))
			{
				LocationA = root.position;
				animation.Play("skill_6");
				
			}
		
			if( GUI.Button(new Rect(buttonWL,screenHight*6,buttonWidth,buttonHight), "旋风斩\n skill_4"))
			{
				LocationA = root.position;
				animation.Play("skill_4");
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*7,buttonWidth,buttonHight), "攻击\n attack"))
			{
				LocationA = root.position;
				animation.Play("attack_1");
			}

		}else if(!weaponAorB){
		
			if( GUI.Button(new Rect(buttonWL,screenHight,buttonWidth,buttonHight), "剑盾\n 点击切换"))
			{
				weapon.transform.localScale = new Vector3(1f,1f,1f);
				shield.renderer.enabled = false;
				weaponAorB = true;
		
				animation.CrossFade("ready_attack_1",0.15f);	
			}


			if( GUI.Button(new Rect(buttonWL,screenHight*2,buttonWidth,buttonHight), "冲锋\n skill_1"))
			{
				LocationA = root.position;
				animation.Play("skill_1");
				
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*3,buttonWidth,buttonHight), "圣光术\n skill_8"))
			{
				LocationA = root.position;
				animation.Play("skill_8");
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*4,buttonWidth,buttonHight), "飞盾\n skill_9"))
			{
				LocationA = root.position;
				animation.Play("skill_9");
				
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*5,buttonWidth,buttonHight), "圣佑术\n skill_10"))
			{
				LocationA = root.position;
				animation.Play("skill_10");
				
			}

			if( GUI.Button(new Rect(buttonWL,screenHight*6,buttonWidth,buttonHight), "女神之光\n skill_11"))
			{
				LocationA = root.position;
				animation.Play("skill_11");
				
			}
			
			if( GUI.Button(new Rect(buttonWL,screenHight*7,buttonWidth,buttonHight), "攻击\n attack"))
			{
				LocationA = root.position;
				animation.Play("attack_4");
			}
		}


	}

	void Idle () {

	}

	
	void Attack(){

	}

	void RPosition(){
		// Shifts the object by the opposite of root's drift since LocationA, so a root that moves
		// with the object ends back at LocationA; for example, LocationA (0,0,0), root (0,0,2) and
		// position (5,0,5) give (5,0,3).
		transform.position = transform.position - (root.position - LocationA);
	} 

	void PlayAnimEvent(string name)
	{
 		animation.Play(name);
	}

	void ScreenAnimEvent(string name)
	{
		camera.animation.Play(name);
	}

	/// <summary>
	/// A value of 1 enables and 2 disables mouse steering and the idle fallback, and any other
	/// value changes nothing; gravity and Move still run while steering is disabled.
	/// </summary>
	void MoveEvent(int off)
	{

		switch(off)
		{
		case 1:
				move = true;
			break;
		case 2:
				move = false;
			break;

		}
	}
}
