/// <summary>
/// 加载完脚本之后会回调的函数
/// </summary>
public class DKInitGameCallBack
{
    public delegate void DKInitLaunchGame();

    /// <summary>
    /// This static slot is null until some code assigns a handler to it.
    /// </summary>
    public static DKInitLaunchGame InitLaunchGame = null;

    private DKInitGameCallBack()
    {
        m_Singleton = this;
    }

    private static DKInitGameCallBack m_Singleton = null;

    /// <summary>
    /// The single instance is created lazily on the first call, and the constructor stores itself
    /// in the same field.
    /// </summary>
    public static DKInitGameCallBack GetInstance()
    {
        if (m_Singleton == null)
        {
             m_Singleton = new DKInitGameCallBack();
        }
        return m_Singleton;
    }
}
