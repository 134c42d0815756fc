/*
 * Decides whether voice is sent by reading one key, which is either held for push-to-talk or
 * pressed to toggle.
 */
using UnityEngine;
using USpeak.Interface;

[AddComponentMenu("USpeak/Default Talk Controller")]

public class DefaultTalkController : MonoBehaviour, IUSpeakTalkController
{
    [HideInInspector]
    [SerializeField()]
    public KeyCode TriggerKey;
    [HideInInspector]
    [SerializeField()]
    public int ToggleMode = 0; //0 = Push To Talk, 1 = Toggle
    private bool val;

    public void OnInspectorGUI()
    {
    }

    public bool ShouldSend()
    {
        // Toggle mode flips only on the frame the key goes down, so holding the key does not
        // flicker the state. val keeps its value between calls.
        if (ToggleMode == 0) val = Input.GetKey(TriggerKey);
        else { if (Input.GetKeyDown(TriggerKey)) val = !val; }
        return val;
    }
}
