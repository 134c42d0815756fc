/*
 * Spawns effect prefabs at one of four points, optionally parenting them so they follow it, and
 * sends sound IDs to DKGameCallbackFunc.PlayAudio when that delegate is set. All spawns go through
 * AddEff_AutoClean, which also schedules destruction when maxExistTime is positive.
 */
using UnityEngine;
using System.Collections;

public class HammerAnimEvent : MonoBehaviour {
	
	public Transform point01;
	public Transform point02;
	public Transform point03;
	public Transform point04;
	
	public GameObject audioPlayer;

	/// <summary>
	/// The default -1, or any value not above zero, means this class never destroys spawned
	/// effects.
	/// </summary>
	public float maxExistTime = -1;
	
	void AddEff_Point01(GameObject eff){
		AddEff_AutoClean(1,eff,point01.position,point01.rotation);
	}
	
	void AddEff_Point01_Follow(GameObject eff){
		AddEff_AutoClean(1,eff,point01.position,point01.rotation,point01);
	}
	
	void AddEff_Point02(GameObject eff){
		AddEff_AutoClean(2,eff,point02.position,point02.rotation);
	}
	
	void AddEff_Point02_Follow(GameObject eff){
		AddEff_AutoClean(2,eff,point02.position,point02.rotation,point02);
	}
	
	void AddEff_Point03(GameObject eff){
		AddEff_AutoClean(3,eff,point03.position,point03.rotation);
	}
	
	void AddEff_Point03_Follow(GameObject eff){
		AddEff_AutoClean(3,eff,point03.position,point03.rotation,point03);
	}

	void AddEff_Point04(GameObject eff){
		AddEff_AutoClean(4,eff,point04.position,point04.rotation);
	}
	
	void AddAudio(int soundID){
		if(DKGameCallbackFunc.PlayAudio != null){
			DKGameCallbackFunc.PlayAudio(soundID, transform, false, -1, -1);
		}
	}
	
	GameObject AddEff_AutoClean(int idx,GameObject eff, Vector3 pos, Quaternion rot, Transform follow = null){
		// A null effect logs an error and returns null instead of spawning.
		if(eff != null){
			GameObject obj=(GameObject)Instantiate(eff,pos,rot);
			if(obj != null && follow != null){
				obj.transform.parent = follow;
			}
			
			if(maxExistTime > 0f){
				StartCoroutine(WaitAndDestroy(obj, maxExistTime));
			}
			return obj;
		}else{
			Debug.LogError(" HammerAnimEvent:  AddEff_Point01 for "+gameObject.name+", but effect is null.");
			return null;
		}
	}
	
	IEnumerator WaitAndDestroy(GameObject obj, float delay){
		yield return new WaitForSeconds(delay);
		// This check skips objects already destroyed during the delay, for example together with a
		// followed parent.
		if(obj){
			Destroy(obj);
		}
	}
}
