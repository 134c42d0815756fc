/*
 * Shows a frames-per-second figure with two decimals, averaged over each window of at least
 * updateInterval seconds of real time.
 */
using UnityEngine;

public class FpsB : MonoBehaviour
{
    private double lastInterval;
    private int frames = 0;
    private double fps;
    public float updateInterval = 0.5f;

    private void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    private void OnGUI()
    {
        GUILayout.Label(string.Empty + fps.ToString("f2"));
    }
 
    private void Update()
    {
        ++frames;
        double newTime = Time.realtimeSinceStartup;
        if (newTime > lastInterval + updateInterval)
        {
            // For example, 30 frames over 0.5 s gives 60.00, and the count restarts for the next
            // window.
            fps = frames / (newTime - lastInterval);
            frames = 0;
            lastInterval = newTime;
        }
    }
}
