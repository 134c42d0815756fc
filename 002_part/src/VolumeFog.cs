/*
 * Sends this object's position and fog radius to its material each frame, and turns on the main
 * camera's depth texture.
 */
using UnityEngine;

public class VolumeFog : MonoBehaviour {

	public float m_FogRadius		= 5f;
	private Vector4 fogParam		= Vector4.zero;

	void Awake()
	{
		Camera.main.depthTextureMode = DepthTextureMode.Depth;
		fogParam.w = m_FogRadius;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		fogParam.x = gameObject.transform.position.x;
		fogParam.y = gameObject.transform.position.y;
		fogParam.z = gameObject.transform.position.z;
		// Rewritten each frame so radius edits made at runtime take effect.
		fogParam.w = m_FogRadius;

		renderer.material.SetVector("FogParam",fogParam);
	}
}
