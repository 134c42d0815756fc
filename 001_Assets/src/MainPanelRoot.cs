using UnityEngine;

public class MainPanelRoot : MonoBehaviour
{
    public static GameObject go;

    private void Awake()
    {
        // Static handle to this panel; the last instance to wake overwrites it.
        go = gameObject;
        
    }

	  // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    public void Update()
    {
       
    }

    public void onSubmit()
    {
      
    }
}
