/*
 * Loading spinner: open shows the object and turns the child container/process by 30 degrees every
 * 0.4 seconds, and close hides it and stops the turning. Awake publishes the instance as Instanse.
 */
using UnityEngine;

public class LoadingView : MonoBehaviour {

    private GameObject _process;
    private float _processValue;
    private static LoadingView _ins;

    public static LoadingView Instanse
    {
        get
        {
            return _ins;
        }
    }
	// Use this for initialization
	void Awake () {
        _ins = this;
	}

    void Start()
    {
        _process = transform.FindChild("container/process").gameObject;
        _processValue = _process.transform.localEulerAngles.z;
    }


    public void open()
    {
        this.gameObject.SetActive(true);
        InvokeRepeating("showLoadingView", 0,0.4f);
    }

    public void close()
    {
        this.gameObject.SetActive(false);
        CancelInvoke("showLoadingView");
    }

    void showLoadingView()
    {
        // The angle wraps only after passing 360, for example 330 → 360 → 390, then back to 30.
        if (_processValue > 360)
        {
            _processValue = 0;
        }
        _processValue = _processValue + 30;
        _process.transform.localEulerAngles = new Vector3(0, 0, _processValue);
    }
}
