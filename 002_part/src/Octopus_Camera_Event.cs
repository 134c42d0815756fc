/*
 * Spawns copies of oct1 and plays, on them or on Mast and OctCamera_Black, the clip named by the
 * passed object's name. It also plays sounds at the point transforms through DKPlaySound,
 * instantiates effect objects, and clears up. The spawned copies carry this same component, and
 * Oct1 through Oct3 set the copy's isIdle and idleAnim so that the copy's own Update plays an idle
 * clip after the spawned clip ends. DeleteOct destroys the stored copies and makes the black
 * overlay fully transparent.
 */
using UnityEngine;

public class Octopus_Camera_Event : MonoBehaviour {

	public GameObject oct1;
	public GameObject Mast;
	public GameObject OctCamera_Black;

	public bool isIdle;
	public AnimationClip idleAnim1;
	public AnimationClip idleAnim2;
	public AnimationClip idleAnim3;
	public AnimationClip idleAnim4;

	public Transform point1;
	public Transform point2;
	public Transform point3;
	public Transform point4;
	public Transform point5;
	public Transform point6;
	public Transform point7;
	public Transform pointMast;
	public GameObject audioPlayer;

	public string idleAnim;

	private GameObject addOct1;
	private GameObject addOct2;
	private GameObject addOct3;
	private GameObject addOct4;
	private GameObject addOct5;
	private GameObject addOct6;
	private GameObject addOct7;
	private GameObject addOct8;

	private GameObject ap_oct2;
	private GameObject ap_oct5;
	private GameObject ap_oct6;
	private GameObject ap_mast;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The idle clip plays only once: isIdle is cleared right after, so nothing follows it.
		if(isIdle)
		{
			if(!animation.isPlaying)
			{
				animation.Play(idleAnim);
				isIdle = false;
			}	
		}
	
	}

	void Oct1_PlayAnim (Object obj) {

		// Each call overwrites this slot, so DeleteOct reaches only the most recent copy spawned
		// through each method.
		addOct1 = Instantiate(oct1) as GameObject;	
		addOct1.animation.Play(obj.name);
		Octopus_Camera_Event oct1_IsIdle = addOct1.GetComponent<Octopus_Camera_Event>();
		oct1_IsIdle.isIdle = true;
		// Reads idleAnim1 from the copy's own component. Update then plays it by this name.
		oct1_IsIdle.idleAnim = oct1_IsIdle.idleAnim1.name;
	}	

	void Oct2_PlayAnim (Object obj) {
		
		addOct2 = Instantiate(oct1) as GameObject;	
		addOct2.animation.Play(obj.name);
		Octopus_Camera_Event oct1_IsIdle = addOct2.GetComponent<Octopus_Camera_Event>();
		oct1_IsIdle.isIdle = true;
		oct1_IsIdle.idleAnim = oct1_IsIdle.idleAnim2.name;
	}	
			
	void Oct3_PlayAnim (Object obj) {
		
		addOct3 = Instantiate(oct1) as GameObject;	
		addOct3.animation.Play(obj.name);
		Octopus_Camera_Event oct1_IsIdle = addOct3.GetComponent<Octopus_Camera_Event>();
		oct1_IsIdle.isIdle = true;
		oct1_IsIdle.idleAnim = oct1_IsIdle.idleAnim3.name;
	}	
			
	void Oct4_PlayAnim (Object obj) {
		
		// Oct4 through Oct8 set no idle state, so their copies simply stop after the clip.
		addOct4 = Instantiate(oct1) as GameObject;	
		addOct4.animation.Play(obj.name);
	}	
			
	void Oct5_PlayAnim (Object obj) {

		addOct5 = Instantiate(oct1) as GameObject;	
		addOct5.animation.Play(obj.name);
	}
			
	void Oct6_PlayAnim (Object obj) {
		
		addOct6 = Instantiate(oct1) as GameObject;	
		addOct6.animation.Play(obj.name);
	}
			
	void Oct7_PlayAnim (Object obj) {
		
		addOct7 = Instantiate(oct1) as GameObject;	
		addOct7.animation.Play(obj.name);
	}
			
	void Oct8_PlayAnim (Object obj) {
		
		addOct8 = Instantiate(oct1) as GameObject;	
		addOct8.animation.Play(obj.name);
	}	
			
	void Mast_PlayAnim (Object obj) {
		
		Mast.animation.Play(obj.name);
	}
			
	void OctCamera_Black_PlayAnim (Object obj) {
		
		OctCamera_Black.animation.Play(obj.name);
	}

	void AddEffect (Object obj) {

		// A null object is skipped, so nothing is instantiated.
		if(obj != null)
		{
			Instantiate(obj);
		}
	}
	void Oct2AudioPlayer (int soundID) {
		
		DKPlaySound.PlayListSoundOnWhere(soundID, point2.transform.position);
	}
	void Oct5AudioPlayer (int soundID) {

		DKPlaySound.PlayListSoundOnWhere(soundID, point5.transform.position);

	}
	void Oct6AudioPlayer (int soundID) {
		DKPlaySound.PlayListSoundOnWhere(soundID, point6.transform.position);


	}
	void MastAudioPlayer (int soundID) {
	
		DKPlaySound.PlayListSoundOnWhere(soundID, pointMast.transform.position);
	}

	void DeleteOct()
	{
		Destroy(addOct1);
		Destroy(addOct2);
		Destroy(addOct3);
		Destroy(addOct4);
		Destroy(addOct5);
		Destroy(addOct6);
		Destroy(addOct7);
		Destroy(addOct8);
		
		Color c = Color.white;
		// Keeps the white color but sets alpha to zero, which leaves the overlay fully
		// transparent.
		c.a = 0.0f;
		OctCamera_Black.GetComponent<MeshRenderer>().material.color = c;

	}

	public void Close_Camera_Slow()
	{

	}
}
