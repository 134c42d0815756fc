using UnityEngine;

/// <summary>
/// Awake adds the scene at build index 1, keeping the current one loaded.
/// </summary>
public class Test_level : MonoBehaviour {

	// Use this for initialization
	
	void Awake () {
		//暂时性方案
		Application.LoadLevelAdditive(1);
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
