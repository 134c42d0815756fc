/*
 * Switches between two display states: "start" shows Animation and OtherObj and hides TargetImg,
 * and any other value does the reverse; unassigned objects are skipped.
 */
using UnityEngine;

class AnimationCtrl:MonoBehaviour
{
	public GameObject Animation;
	public GameObject TargetImg;
	public GameObject OtherObj;
	// Use this for initialization
	void Start ()
	{
	
	}
		
	public void SetTargetActive(string Type)
	{
		// The comparison is case-sensitive, so "Start" takes the else branch.
		if(Type == "start")
		{
			if(Animation != null)
			{
				Animation.SetActive(true);				
			}
			if(TargetImg != null)
			{
				TargetImg.SetActive(false);
			}
			if(OtherObj != null)
			{
				OtherObj.SetActive(true);
			}
		}
		else
		{
			if(TargetImg != null)
			{
				TargetImg.SetActive(true);
			}
			if(Animation != null)
			{
				Animation.SetActive(false);
			}
			if(OtherObj != null)
			{
				OtherObj.SetActive(false);
			}
		}
	}
}
