using UnityEngine;

public class GeneralAnim_Evt : MonoBehaviour
{
	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	/// <summary>
	/// Animation events call this; the empty body makes them do nothing.
	/// </summary>
	public void ShakeCamera(int i)
	{
	}
}
