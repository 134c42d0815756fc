using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// 用于启动配置加载协程的组件
    /// </summary>
    public class ConMgr : MonoBehaviour
    {
    }
}
