using UnityEngine;

public class AnimSpeed : MonoBehaviour {
	
	public string animSpeed_01;//動畫名稱
	public float speed = 0.8f;//動畫倍速
	
	void Awake () {
		// Random.value is 0 to 1, so the rate is 0.1 to 1.1 times speed. The default 0.8 gives
		// 0.08 to 0.88.
		animation[animSpeed_01].speed = (0.1f+Random.value) * speed;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
