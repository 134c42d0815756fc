/*
 * Shows loading progress: Awake finds the label and slider through the view model, and setProcess
 * writes a capped fraction to both.
 */
using UnityEngine;

public class StartLoadingProBar : MonoBehaviour
{
    public static StartLoadingProBar Instance;

    private DKViewModel _vmdl;
     private UILabel _lsMsgLabel;
    private UISlider _lsBar;

     Color color = Color.white;

    public void Awake()
    {
        Instance = this;
        _vmdl = GetComponent<DKViewModel>();
        _lsMsgLabel = _vmdl["LoadingText"].GetComponent<UILabel>();
        _lsBar = _vmdl["LoadingBar"].GetComponent<UISlider>();
    }

    public void setProcess(float process)
    {
        if (_lsBar != null)
            _lsBar.value = Mathf.Min(0.9999f, process);
        if (_lsMsgLabel != null)
            _lsMsgLabel.text = string.Format(DKGameLaunch.Read("100040") + " {0:F2}%", Mathf.Min(0.9999f, process) * 100);
    }
    private void Update()
    {
        // Puts the ambient light back to white on any frame where it differs.
        if (RenderSettings.ambientLight != Color.white)
            RenderSettings.ambientLight = color;
    }
}
