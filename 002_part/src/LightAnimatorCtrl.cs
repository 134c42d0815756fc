/*
 * Replays the Animator state "Ship_light" whenever a per-frame countdown drops below zero, then
 * restarts the countdown at a random length between DurTimeMin and DurTimeMax seconds.
 */
using UnityEngine;

public class LightAnimatorCtrl : MonoBehaviour {
	
	Animator AnimCtrl;
	public float DurTimeMin = 10;
	public float DurTimeMax =10;
	float NextTime = 0;
	int _LitStat;
	// Use this for initialization
	void Start () {
				AnimCtrl = GetComponent<Animator> ();
				_LitStat = Animator.StringToHash ("Ship_light");
		}
		
		// Update is called once per frame
		void Update () {
				if (NextTime < 0) {
						AnimCtrl.Play (_LitStat);
						NextTime = Random.Range (DurTimeMin, DurTimeMax);
				}else
						NextTime -= Time.deltaTime;
		}
}
