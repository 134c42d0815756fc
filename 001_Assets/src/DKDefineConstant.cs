using UnityEngine;

/// <summary>
/// 游戏全局常量定义
/// </summary>
public class DKDefineConstant
{
    /// <summary>
    /// Name of the game's root object, which DKGameMainLoop creates to hold GameMainLoop.
    /// </summary>
    public const string GameName = "DKGame";

    private static bool m_Inited = false;

    /// <summary>
    /// Called once when the main loop launches the game; later calls do nothing.
    /// </summary>
    public static void Init()
    {
        if (m_Inited)
        {
            return;
        }
        m_Inited = true;
        Debug.Log(" DKDefineConstant: Init, GameName is " + GameName + ".");
    }

    private DKDefineConstant()
    {
    }
}
