using UnityEngine;

/// <summary>
/// 游戏逻辑回调: hooks the downloaded game code assigns so that the scripts of this assembly can
/// reach its sound and camera systems. Each stays null until assigned, so check it before
/// calling.
/// </summary>
public class DKGameCallbackFunc
{
    /// <summary>
    /// Answer to GetAudio: the loaded clip (null when it could not be loaded) and its volume.
    /// </summary>
    public delegate void GetAudioCallBack(AudioClip clip, float volume);

    public delegate void GetAudioFunc(int id, GetAudioCallBack callBack);
    public delegate Transform GetAudioRootFunc();
    public delegate void PlayCameraAnimationFunc(string anim);
    public delegate void PlayAudioFunc(int soundID, Transform tran, bool isFlow, int audioVolume, int maxDistance);

    /// <summary>
    /// Loads the sound with the given id and hands it to the callback, now or once it is loaded.
    /// </summary>
    public static GetAudioFunc GetAudio = null;

    /// <summary>
    /// The object that sound objects not following anything are parented under.
    /// </summary>
    public static GetAudioRootFunc GetAudioRoot = null;

    /// <summary>
    /// Plays the named camera animation, e.g. a camera shake.
    /// </summary>
    public static PlayCameraAnimationFunc PlayCameraAnimation = null;

    /// <summary>
    /// Plays a sound by id at tran, following it when isFlow; the scripts pass -1 for audioVolume
    /// and maxDistance unless they have their own.
    /// </summary>
    public static PlayAudioFunc PlayAudio = null;

    private DKGameCallbackFunc()
    {
    }
}
