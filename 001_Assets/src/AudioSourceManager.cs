/*
 * Keeps a static registry of AudioSource components under integer ids, so that sound can be
 * controlled for all of them at once or for one type. SaveAudioSource assigns an id and records
 * the source in three dictionaries that must stay in step: id to source, id to type, and type to
 * id list. DestoryAudioSource removes the id from all three. The volume methods walk these
 * dictionaries: one type can be set to a clamped master volume, every source can be muted, and
 * muted sources can be restored to the initial volume held by their DKAudioSourceRegister
 * component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 管理视觉系统中AudioSource对象的静态管理器
/// 可以对声音进行统一的控制
/// </summary>
public static class AudioSourceManager
{
    /// <summary>
    /// 与AudioSource有关音响效果的种类
    /// AudioSource只是从Prefab、Map上自动加载的，只有类似NPC内部的AudioSource需要到具体的类型中去进行一定的管理
    /// 一般情况下都是为NoType
    /// 音响类型是自行设置管理的，与AudioSource在Unity中的Inspector上填写的分类不是一回事
    /// </summary>
    public enum AudioType
    {
        /// <summary>
        /// This is the only value, so every registered source goes into the single NoType list.
        /// </summary>
        NoType = 0,                 // 没有类型
    }

    // AudioSource在音响类型管理中的音量（主音量）
    public static float ManagerVolume { get; set; }

    public static Dictionary<int, AudioSource> AudioSourceDic = new Dictionary<int, AudioSource>(); // 所有音响对象，供统一的更改声音
    public static Dictionary<AudioType, List<int>> AudioSourceTypeListDic = new Dictionary<AudioType, List<int>>();    // /各类音响对象的字典--变为数字为Key的字典
    public static Dictionary<int, AudioType> AudioSourceTypeDic = new Dictionary<int, AudioType>();     // 音响对象 --> 音响类型的字典
    public static int totalNumber = 0;              // 音响对象的计数

	public static bool isNeedPlay = true;

    /// <summary>
    /// 保存AudioSource, 返回刚添加AudioSource的Id
    /// </summary>
    /// <param name="auds"></param>
    public static int SaveAudioSource(AudioSource auds, AudioType type = AudioType.NoType)        // 没有类型
    {
        // The pre-increment makes ids start at 1, and the loop skips ids still in use. For
        // example, if totalNumber was set back to 2 while id 3 is registered, the next save
        // returns 4.
        totalNumber++;

        // 产生编号--防止重复
        while (AudioSourceDic.ContainsKey(totalNumber))
        {
            totalNumber++;
        }

        // The list for a type is created on first use and is kept even after it becomes empty.
        if (!AudioSourceTypeListDic.ContainsKey(type))
        {
            AudioSourceTypeListDic.Add(type, new List<int>());
        }
        AudioSourceTypeListDic[type].Add(totalNumber);

        AudioSourceDic.Add(totalNumber, auds);

        AudioSourceTypeDic.Add(totalNumber, type);

        return totalNumber;
    }

    /// <summary>
    /// Only the id is unregistered; the AudioSource itself is not destroyed, and an unknown id
    /// changes nothing.
    /// </summary>
    public static void DestoryAudioSource(int id)
    {
        if (AudioSourceTypeDic.ContainsKey(id))
        {
            // 去掉AudioSourceTypeListDic
            if (AudioSourceTypeListDic[AudioSourceTypeDic[id]].Contains(id))
            {
                AudioSourceTypeListDic[AudioSourceTypeDic[id]].Remove(id);
            }

            // 去掉AudioSourceTypeDic
            AudioSourceTypeDic.Remove(id);
        }

        // 去掉AudioSourceDic
        if (AudioSourceDic.ContainsKey(id))
        {
            AudioSourceDic.Remove(id);
        }
    }

    private static void SetAudioSourceVolume(float volume, AudioType type = AudioType.NoType)
    {
        // Clamps the volume to 0..1, so 1.5 becomes 1 and -0.2 becomes 0. ManagerVolume is stored
        // even when no source has this type.
        volume = (volume > 1) ? 1 : volume;         //设定声音为0 到 1.0f之间
        volume = (volume < 0) ? 0 : volume;

        ManagerVolume = volume;
        if (!AudioSourceTypeListDic.ContainsKey(type))
        {
            return;
        }

        foreach (int audioNumber in AudioSourceTypeListDic[type])
        {
            // Sources already destroyed by Unity compare equal to null and are skipped, but they
            // stay registered.
            if (AudioSourceDic.ContainsKey(audioNumber) && AudioSourceDic[audioNumber] != null)
                AudioSourceDic[audioNumber].volume = ManagerVolume;
        }
    }

    public static void CloseAudioSourceVolume()
    {
        foreach (AudioSource adt in AudioSourceDic.Values)
        {
            // Each source is guarded on its own, so one failure does not stop the rest of the
            // loop.
            try
            {
                if (adt != null)
                {
                    adt.volume = 0;
                }
            }
            catch (Exception)
            {

            }
        }
    }

    public static void RevertAudioSourceVolume()
    {
        foreach (AudioSource adt in AudioSourceDic.Values)
        {
            try
            {
                // Sources without a DKAudioSourceRegister on their GameObject keep their current
                // volume.
                if (adt != null && adt.gameObject.GetComponent<DKAudioSourceRegister>() != null)
                {
                    adt.volume = adt.gameObject.GetComponent<DKAudioSourceRegister>().InitVolume;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
