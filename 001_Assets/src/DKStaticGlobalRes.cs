using UnityEngine;

public class DKStaticGlobalRes : DKMonoBehaviour
{

	// Use this for initialization
	void Start () 
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Fonts assigned in the Inspector, kept referenced by this component.
    /// </summary>
    public Font[] m_AllFontsTTF;
}
