/*
 * Scrolls the material's main texture offset linearly from the start location, timing from
 * startTime; for example, X speed 0.5 and startTime 2 give an X offset of start plus 1 at 4
 * seconds.
 */
using UnityEngine;

public class StartOffserUV1 : MonoBehaviour {
	
	public float startLocationX;
	public float scrollSpeedX;
	public float startLocationY;
	public float scrollSpeedY;
	public float startTime;

	
	private float nowTime;
	
	void Start () {
	}
	
	void Update () {
		nowTime = Time.time - startTime;
		
		float offsetX = nowTime * scrollSpeedX;
		float offsetY = nowTime * scrollSpeedY;
		renderer.material.mainTextureOffset = new Vector2(offsetX + startLocationX, offsetY + startLocationY);
		
	}
}
