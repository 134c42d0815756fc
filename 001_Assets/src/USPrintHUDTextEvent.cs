using UnityEngine;

#region 打印采集信息文字

/// <summary>
/// 打印采集信息文字
/// </summary>
public class USPrintHUDTextEvent
{
    /// <summary>
    /// 文本ID
    /// </summary>
    public int TextID;
    /// <summary>
    /// 停留时间
    /// </summary>
    public float stayTime = 2f;//默认为2秒
}

#endregion //打印采集信息文字
