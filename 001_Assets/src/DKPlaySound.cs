/*
 * Plays sounds fetched by ID through the DKGameCallbackFunc.GetAudio callback, which hands back a
 * clip and a volume. The main sound, TargetSound, is requested in Awake and stored. OnLoad is a
 * coroutine that waits frame by frame until that clip arrives and then plays it; it is started in
 * Awake or OnEnable depending on Type, or by PlaySound. Play puts the AudioSource either on a
 * child object or, under DefaultRoot, on a separate object that follows this one or sits at the
 * audio root. A second path plays extra IDs on their own child sources cached per ID, or once on a
 * throwaway object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DKPlaySound : MonoBehaviour
{
    public enum ParentType
    {
        DefaultRoot = 0,
        PrefabRoot = 1,
    }
    private enum PlayState
    {
       loading,
       playing,
       stop
    }
    public enum PlayType
    {
        OnAwake = 0,
        OnEnable = 1,
        ByAction = 2,
    }

    /// <summary>
    /// Sound ID of the main clip; 0 or below means OnLoad requests and plays nothing.
    /// </summary>
    public int TargetSound;
    /// <summary>
    /// Filled by the GetAudio callback. The first non-null clip sticks, and later callbacks leave
    /// it and _volume unchanged.
    /// </summary>
    private AudioClip _target = null;
    private GameObject _audioSource = null;
    public ParentType PType;
    private float _volume = 1.0f;
    public bool IsLoop = false;
    public PlayType Type = PlayType.OnEnable;
    /// <summary>
    /// loading while OnLoad waits, playing after Play, stop after Stop. A Stop during loading makes
    /// the waiting OnLoad skip playing.
    /// </summary>
    private PlayState _audioState = PlayState.stop;
    public bool IsFllow = false;
    public float MinDis = 10f;
    public float MaxDis = 500f;
    /// <summary>
    /// Child audio objects created by PlayListSoundEx, keyed by sound ID, so a later request for
    /// the same ID replays the existing source.
    /// </summary>
    private Dictionary<int,GameObject> _listSource = null;

    public List<int> ListNeedLoad = new List<int>();
    void Awake()
    {
        //awake时提前加载资源
        if (TargetSound > 0)
        {
            // OnLoad polls _target every frame, so the clip may arrive during this call or in any
            // later one.
            DKGameCallbackFunc.GetAudioCallBack ex = delegate(AudioClip clip, float volume) { 
                if (clip!=null&&_target == null)
                {
                    _target = clip;
                    _volume = volume;
                }
            };
            if (DKGameCallbackFunc.GetAudio != null)
            {
                DKGameCallbackFunc.GetAudio(TargetSound, ex);
            }
        }
        //awake时需要播放
        if (Type == PlayType.OnAwake)
        {
            // Type 1 plays without checking activeInHierarchy. Type 2, used by OnEnable and
            // PlaySound, also needs the object active when the clip arrives.
            StartCoroutine(OnLoad(1));
        }
    }
    void OnEnable()
    {
        //开始时，开始加载资源
        if (Type == PlayType.OnEnable)
        {
                StartCoroutine(OnLoad(2));
        }
    }
    void OnDestroy()
    {
        if (_audioSource)
        {
            Destroy(_audioSource);            
        }
    }
    IEnumerator OnLoad(int type)
    {
        _audioState = PlayState.loading;
        if (TargetSound > 0)
        {
            if (_target == null)
            {
                // Yields one frame at a time until the callback fills _target. If that never
                // happens, the coroutine waits until the GameObject is deactivated or destroyed,
                // which stops its coroutines.
                while (true)
                {
                    if (_target == null)
                    {
                        yield return null;
                    }
                    else { break; }
                }
            }
            // The state is checked again because Stop may have run during the wait.
            if (type == 1 && _audioState == PlayState.loading)
            {
                _audioState = PlayState.playing;
                Play();
            }
            else if (type == 2 && _audioState == PlayState.loading && gameObject.activeInHierarchy)
            {
                _audioState = PlayState.playing;
                Play();
            }
        }
    }
    void Play()
    {

        if (PType == ParentType.PrefabRoot)
        {
            PrefabRootPlay();
        }
        else {
            DefaultRootPlay();
        }
    }

    void PrefabRootPlay() {
        #region addobj
        AudioSource aud = null;
        // The same child is reused across plays, and its parent is set again each time.
        if (_audioSource == null)
        {
            _audioSource = new GameObject("audio_source");
        }
        _audioSource.transform.parent = gameObject.transform;
        aud = _audioSource.GetComponent<AudioSource>();
        if (aud == null)
        {
            aud = _audioSource.AddComponent<AudioSource>();
        }
        #endregion

        // The settings are reapplied on every play, so changed fields such as IsLoop or MaxDis
        // take effect.
        aud.clip = _target;
        //3D Sound Set
        aud.volume = _volume;
        aud.loop = IsLoop;
        aud.maxDistance = MaxDis;
        aud.minDistance = MinDis;
        aud.rolloffMode = AudioRolloffMode.Linear;
        // Added after the settings, so the register keeps this volume as its InitVolume.
        if (aud.gameObject.GetComponent<DKAudioSourceRegister>() == null)
        {
            aud.gameObject.AddComponent<DKAudioSourceRegister>();
        }
        // Unlike DefaultRootPlay, this path also skips playing while AudioSourceManager.isNeedPlay
        // is false.
        if (aud != null && aud.gameObject.activeSelf && aud.enabled && AudioSourceManager.isNeedPlay)
        {
            aud.Play();
        }     
    }

    /// <summary>
    /// Builds and configures the audio object only on the first call; later calls just replay it,
    /// so volume, loop or distance changes made after the first play are not applied here.
    /// </summary>
    void DefaultRootPlay() {
        #region addobj
        AudioSource aud = null;
        if (_audioSource == null)
        {
            _audioSource = new GameObject("audio_source");
            aud = _audioSource.AddComponent<AudioSource>();
            aud.clip = _target;
            //3D Sound Set
            aud.volume = _volume;
            aud.loop = IsLoop;
            aud.maxDistance = MaxDis;
            aud.minDistance = MinDis;
            aud.rolloffMode = AudioRolloffMode.Linear;
            // The register is added after the volume is set. Its Awake and OnEnable run as it is
            // added, recording _volume as InitVolume and leaving the volume at InitVolume or 0
            // depending on AudioSourceManager.isNeedPlay.
            if (aud.gameObject.GetComponent<DKAudioSourceRegister>() == null)
            {
                aud.gameObject.AddComponent<DKAudioSourceRegister>();
            }                    

            // When following, the object becomes a child at this object's origin. Otherwise it is
            // placed once at the current position and moved under the audio root if one is
            // provided, so it stays put when this object moves.
            if (IsFllow)
            {
                _audioSource.transform.parent = this.transform;
                _audioSource.transform.localPosition = Vector3.zero;
            }
            else
            {
                _audioSource.transform.position = transform.position;
                if (DKGameCallbackFunc.GetAudioRoot != null)
                {
                    _audioSource.transform.parent = DKGameCallbackFunc.GetAudioRoot();
                }
            }
        }
        else
        {
            aud = _audioSource.GetComponent<AudioSource>();
        }
        #endregion
        if (aud != null && aud.gameObject.activeSelf && aud.enabled)
        {
            aud.Play();
        }
        
    }

    public void PlaySound()
    {
      StartCoroutine(OnLoad(2));
    }

    public void Stop()
    {
        // Only a playing source is stopped, but the state is reset to stop in every case, which
        // also cancels a pending OnLoad.
        if (_audioState == PlayState.playing)
        {
            if (_audioSource != null)
            {
                AudioSource sud = _audioSource.GetComponent<AudioSource>();
                if (sud != null)
                {
                    sud.Stop();
                }
            }
        }
        _audioState = PlayState.stop;
    }

    public void PlayListSound(int id) {
        PlayListSoundEx(id);
    }
    /// <summary>
    /// With isDel false, each ID gets one child source, created on the first request and cached in
    /// _listSource. With isDel true, the clip plays on this object itself, which is then destroyed
    /// 0.5 s after the clip's length; PlayListSoundOnWhere uses this mode on a throwaway object.
    /// </summary>
    public void PlayListSoundEx(int id,bool isDel = false) {
        // _listSource stays null in isDel mode; the checks below short-circuit on isDel before
        // touching it.
        if (_listSource == null && !isDel)
        {
            _listSource = new Dictionary<int, GameObject>();
        }
        if (isDel || !_listSource.ContainsKey(id))
        {
            if (DKGameCallbackFunc.GetAudio != null)
            {
                DKGameCallbackFunc.GetAudioCallBack ex = delegate(AudioClip clip, float volume) {
                    if (clip != null)
                    {
                        // Checked again because the same ID can be requested twice before the
                        // first clip arrives. The second callback then finds the key and does
                        // nothing.
                        if (isDel || !_listSource.ContainsKey(id))
                        {
                            AudioSource aud = null;
                            if (!isDel)
                            {
                                GameObject go = new GameObject("audio_source");
                                aud = go.AddComponent<AudioSource>();
                                if (go.GetComponent<DKAudioSourceRegister>() == null)
                                {
                                    go.AddComponent<DKAudioSourceRegister>();
                                }
                                go.transform.parent = this.transform;
                                go.transform.localPosition = Vector3.zero;
                                _listSource.Add(id, go);
                            }
                            else
                            {
                                aud = gameObject.AddComponent<AudioSource>();
                                if (gameObject.GetComponent<DKAudioSourceRegister>() == null)
                                {
                                    gameObject.AddComponent<DKAudioSourceRegister>();
                                }
                                
                                // Destroys the object hosting this component; for example, a 2 s
                                // clip removes it after 2.5 s.
                                Destroy(this.gameObject, clip.length + 0.5f);
                            }
                            aud.clip = clip;
                            aud.loop = false;
                            //3D Sound Set
                            aud.maxDistance = MaxDis;
                            aud.minDistance = MinDis;
                            aud.rolloffMode = AudioRolloffMode.Linear;
                            if (aud.enabled && aud.gameObject.activeSelf)
                            {
                                aud.Play();
                            }
                        }
                    }
                };
                DKGameCallbackFunc.GetAudio(id, ex);
            }
        }
        else {
            // For a cached ID, the existing source is replayed without asking GetAudio again.
            AudioSource aud = _listSource[id].GetComponent<AudioSource>() ;
            if (aud != null && aud.gameObject.activeSelf && aud.enabled)
            {
                aud.Play();
            }
        }
        
    }

    /// <summary>
    /// Creates a throwaway object at pos, so the sound plays in world space and is not tied to any
    /// caller; the object is destroyed 0.5 s after the clip ends.
    /// </summary>
    public static void PlayListSoundOnWhere(int id,Vector3 pos) {
        GameObject go = new GameObject("audio_source");
        go.transform.position = pos;
        if (DKGameCallbackFunc.GetAudioRoot != null)
        {
            go.transform.parent = DKGameCallbackFunc.GetAudioRoot();
        }
        // The new component has TargetSound 0, so its Awake and OnEnable request nothing, and only
        // PlayListSoundEx plays a sound.
        DKPlaySound ps = go.AddDKComponent("DKPlaySound") as DKPlaySound;
        ps.PlayListSoundEx(id, true);

    }
}
