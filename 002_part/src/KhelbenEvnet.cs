/*
 * Spawns sounds and effects through DKArtPool at this object's position or at a foot. FootStep
 * plays one of the first two clips at random, and AddFootStepEffect places the first effect prefab
 * at the chosen foot.
 */
using System;
using UnityEngine;

public class KhelbenEvnet : MonoBehaviour
{
	public GameObject audioPlayer;
	public Transform body;
	public Transform head;
	public Transform rightHand;
	public Transform leftHand;
	public Transform chest;
	public Transform rightFoot;
	public Transform leftFoot;
	public GameObject[] effect;
	public AudioClip[] audio;

	private void Start ()
	{
	}

	private void AddAudioPlayer(AudioClip audioClip)
	{
		GameObject gameObject = (GameObject)DKArtPool.Instantiate(this.audioPlayer, base.transform.position, base.transform.rotation);
		// Adds DKAudioSourceRegister only when it is absent, so the spawned object never gets a
		// second one.
		if (!gameObject.gameObject.GetComponent<DKAudioSourceRegister>())
		{
			gameObject.gameObject.AddComponent("DKAudioSourceRegister");
		}
		gameObject.audio.clip = audioClip;
		gameObject.audio.Play();
	}

	private void FootStep()
	{
		float value = UnityEngine.Random.value;
		// Exactly one clip plays: values of 0.5 or more choose audio[0], and lower values choose
		// audio[1].
		if (value >= 0.5f)
		{
			this.AddAudioPlayer(this.audio[0]);
		}
		if (value < 0.5f)
		{
			this.AddAudioPlayer(this.audio[1]);
		}
	}

	private void AddFootStepEffect(int leftOrRight)
	{
		// 1 means the left foot and 2 the right foot; any other value spawns nothing.
		switch (leftOrRight)
		{
		case 1:
			DKArtPool.Instantiate(this.effect[0], ((Component)this.leftFoot).transform.position, Quaternion.identity);
			break;
		case 2:
			DKArtPool.Instantiate(this.effect[0], ((Component)this.rightFoot).transform.position, Quaternion.identity);
			break;
		}
	}

	private void AddEffect(GameObject eff)
	{
		DKArtPool.Instantiate(eff, base.transform.position, base.transform.rotation);
	}
}
