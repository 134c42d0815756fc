/*
 * Sets one clip's playback speed on this object's Animation once at startup, and only warns when
 * the clip is missing.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{
	
	public AnimationClip animClip;
	public float speed;
	
	Animation _anim;
	
	void Awake()
	{
		_anim = GetComponent<Animation>();
		if( _anim == null )
		{
			Debug.LogWarning("GameObject has no Animation Component");
			// Disabling here keeps Unity from calling Start, which would otherwise index a null
			// Animation.
			enabled = false;
		}		
	}
	
	void Start () 
	{
			if( animClip == null )
			{
				Debug.LogWarning("animClip == null");
				return;
			}
			
			if( _anim[animClip.name] == null )
			{
				Debug.LogWarning("does not contain AnimClip " + animClip.name);
				return;
			}
			
			_anim[animClip.name].speed = speed;
	}
}
