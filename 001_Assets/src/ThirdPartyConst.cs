/*
 * 第三方登录
 */

public class ThirdPartyConst
{
    /// <summary>
    /// 第三方请求URL接口。
    /// </summary>
    public const string ThirdPartyLoginUrl = "https://api.partner-login.example/oauth2/extlogin?login_type=";

    /// <summary>
    /// 第三方登录类型
    /// </summary>
    public enum ThirdPartyType
    {
        /// <summary>
        /// Order sets the underlying values: qq is 0, weixin 1, weibo 2.
        /// </summary>
        qq,
        weixin,
        weibo
    }
}
