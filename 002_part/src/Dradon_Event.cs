/*
 * Drives a dragon encounter from animation events and a player trigger: it plays body and camera
 * animations, spawns rock and smog prefabs, swaps two bridge renderers and changes roar particle
 * emission. OnPlayerEnter starts the PlayAnim loop only once, because the static PlayerFind flag
 * is shared by every instance and cleared only in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class Dradon_Event : MonoBehaviour {
	
	public GameObject dragonPosition;
	public GameObject gameCamera;
	
	public GameObject rockBang;
	public GameObject roarEffect;
	public GameObject roarpoint;
	public GameObject clawEffect;
	public GameObject smog;
	GameObject bridge_new;
	GameObject bridge_bad;
	
	private bool cameraShaking = false;
	private int shakeTimer = 0;
	private bool firstRoar = true;
	private int shakeTime = 100;
	
	static bool PlayerFind = false;

	// Use this for initialization
	void Start () 
	{
		gameCamera = Camera.main.gameObject;
		// The bridges are found by these exact names at Start, and BrigBad uses both results.
		bridge_new = GameObject.Find("Birdge_new");
		bridge_bad = GameObject.Find("Birdge_bad");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(cameraShaking)
		{
			// Counts frames, not seconds: after ShakeCamera(200) the flag stays set for 201
			// frames, then the timer resets.
			shakeTimer++;
			
			if(shakeTimer > shakeTime)
			{
				cameraShaking = false;
				shakeTimer =0;
			}
		}
	}
	
	void ScreenShake(string animName)
	{
		Camera.main.animation.Play(animName);
	}
	
	void PlayScreenShake()
	{
	}
	
	void StopScreenShake()
	{
	}
	
	void RockBang()
	{
		Instantiate(rockBang);
	}
	
	void BrigBad(int bad)
	{
		// 1 shows the broken bridge and hides the intact one, 2 does the reverse, and other values
		// change nothing.
		if(bad == 1)
		{
			bridge_bad.gameObject.renderer.enabled = true;
			bridge_new.gameObject.renderer.enabled = false;
		}
		
		else if(bad == 2)
		{
			bridge_bad.gameObject.renderer.enabled = false;
			bridge_new.gameObject.renderer.enabled = true;
		}
	}
	
	void PlayRoar()
	{
		gameObject.animation.Play("roar");
	}
	
	void PlayAwack()
	{
		gameObject.animation.Play("awake");
	}
	
	void PlayIdle()
	{
		gameObject.animation.Play("idle");
	}
	
	void StartRoar()
	{
		roarpoint.particleEmitter.maxEmission = 50;
		roarEffect.particleEmitter.maxEmission = 40;
	}
	
	void StopRoar()
	{
		roarpoint.particleEmitter.maxEmission = 0;
		roarEffect.particleEmitter.maxEmission = 10;
	}
	
	void Smog()
	{
		Instantiate(smog);
	}
	
	void OnPlayerEnter(GameObject playerObj)
	{
		if(PlayerFind==false)
		{
			PlayerFind=true;
			StartCoroutine(PlayAnim());
		}
	}
	
	void ShakeCamera(int time)
	{
		cameraShaking=true;
		shakeTime = time;
	}
	
	void OnDestroy()
	{
		PlayerFind = false;
	}
	
	IEnumerator PlayAnim()
	{
		Debug.LogError("PlayAnim");
		gameObject.animation.CrossFade("awake");
		gameObject.animation.PlayQueued("idle",QueueMode.CompleteOthers);
		
		yield return new WaitForSeconds(4);

		// The first pass roars, waits 3.9 seconds and starts a shake; later passes pick roar or
		// idle at even odds, and every pass ends with a 5 second wait.
		while(true)
		{
			if(firstRoar==true)
			{
				animation.CrossFade("roar");
				
				gameCamera = GameObject.Find("EventCamera");
				
				yield return new WaitForSeconds(3.9f);
				ShakeCamera(200);
				firstRoar = false;
			}
			else
			{
				if(Random.value > 0.5f)
				{
					animation.CrossFade("roar");
				}
				
				else
				{
					animation.CrossFade("idle");
				}
			}
			yield return new WaitForSeconds(5);
		}
	}
}
