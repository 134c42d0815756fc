using UnityEngine;

#region 触发Action Node事件

/// <summary>
/// 触发Action Node事件
/// </summary>
public class USTriggerActionEvent
{
    /// <summary>
    /// 要出发的Action ID
    /// </summary>
    public int ActionID;
}

#endregion //触发Action Node事件
