/*
 * Ties a sibling AudioSource to AudioSourceManager. It records the source's starting volume and
 * registers it once on enable. The volume stays muted unless the manager's isNeedPlay flag is set,
 * and the ID is handed back on destroy.
 */
using UnityEngine;
/// <summary>
/// 流程
/// 1、awake
/// 2、onEnable
/// 3、onDistory
/// </summary>
public class DKAudioSourceRegister : MonoBehaviour {
    /// <summary>
    /// 0 means not yet registered, and OnEnable registers only while it is 0, so re-enabling the
    /// object does not register the source twice.
    /// </summary>
    protected int AudioSourceID = 0;
    protected AudioSource auds;
    public float InitVolume;

    private void Awake()
    {
        auds = gameObject.GetComponent<AudioSource>();
        if (auds != null)
        {
            InitVolume = auds.volume;
            // The source is muted here at once; OnEnable restores InitVolume only when
            // AudioSourceManager.isNeedPlay is true.
            auds.volume = 0;
        }
    }

    private void OnEnable()
    {
        if (auds == null)
        {
            // Awake found no AudioSource, so look again. The volume is only read here, because the
            // branch below sets it either way.
            auds = gameObject.GetComponent<AudioSource>();
            if (auds != null)
            {
                InitVolume = auds.volume;
            }
        }
        if (auds == null) { return; }

        if (AudioSourceID == 0) {
            AudioSourceID = AudioSourceManager.SaveAudioSource(auds, AudioSourceManager.AudioType.NoType);
        }

        if (AudioSourceManager.isNeedPlay)
        {
            auds.volume = InitVolume;
        }
        else {
            auds.volume = 0;
        }

    }
    private void OnDisable()
    {
    }

    private void OnDestroy() {
        if (AudioSourceID != 0)
        {
            AudioSourceManager.DestoryAudioSource(AudioSourceID);
        }
    }
}
