/*
 * Attaches one integer and one string parameter to a UI GameObject.
 */
using UnityEngine;


    [AddComponentMenu ("DKUI/UI Args")]
	public class DKUIArgs : MonoBehaviour
	{		
		public int IntParam;
		public string StringParam;	
    }
