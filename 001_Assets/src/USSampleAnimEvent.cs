using UnityEngine;

#region 采集动画事件类

/// <summary>
/// 采集动画事件类
/// </summary>
public class USSampleAnimEvent
{
    /// <summary>
    /// 动画名称
    /// </summary>
    public string AnimationName;
    /// <summary>
    /// 动画采集时间
    /// </summary>
    public float SampleTime;
    /// <summary>
    /// 采集玩当前帧后是否继续将动画播放完毕
    /// 备注:默认为真
    /// </summary>
    public bool IsContinue = true;
}

#endregion //采集动画事件类
