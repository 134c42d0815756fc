using UnityEngine;

/// <summary>
/// Turns off off-screen skinning updates on this object's SkinnedMeshRenderer and logs the value
/// before and after.
/// </summary>
public class char_test : MonoBehaviour { 
	private SkinnedMeshRenderer skin;
	// Use this for initialization
	void Start () {
		 skin = GetComponent<SkinnedMeshRenderer>();
		Debug.Log(skin.updateWhenOffscreen+"刷怪");
		skin.updateWhenOffscreen=false;
		Debug.Log(skin.updateWhenOffscreen+"关闭");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
