using UnityEngine;

public class Eff_SetColor : MonoBehaviour {
	public GameObject target;
	public Color myColor ;	
	
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame. Renderer.material gives this renderer its own material copy.
		target.renderer.material.SetColor("_Color",myColor);
	}
}
