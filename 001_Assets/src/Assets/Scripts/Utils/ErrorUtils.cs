/*
 * Maps server error codes to Chinese messages for display; ShowErrorString rebuilds its lookup
 * table on every call and falls back to the 3999 text for unknown codes.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// 错误提示工具，全局错误枚举常量
    /// </summary>
    public class ErrorUtils
    {
		public static string LogErrorCodeSuccess = "1";
	
	    /// <summary>
        /// 显示错误提示
        /// </summary>
        /// <param name="code"></param>
        public static string ShowErrorString(int code)
        {
            // The table is built fresh on each call, so callers never share or change it; Add
            // throws on a repeated key, so each code may appear only once.
            Dictionary<int, string> errorDic = new Dictionary<int, string>();
            errorDic.Add(3000, "验证码错误，请重新输入");
            errorDic.Add(3001, "请输入验证码");
            errorDic.Add(3015, "帐号名或密码错误");
            errorDic.Add(3901, "请求结果错误");
            errorDic.Add(3902, "请求失败");
            errorDic.Add(3903, "保持登录状态失败");
            // Codes 3904, 3905 and 3906 give the same text, so a caller cannot tell them apart
            // from the message alone.
            errorDic.Add(3904, "请重新登录");
            errorDic.Add(3905, "请重新登录");
            errorDic.Add(3906, "请重新登录");
            errorDic.Add(3907, "缺少请求参数");
            errorDic.Add(3908, "帐号名已占用，请输入新的帐号名");
            errorDic.Add(3909, "帐号名请使用字母和数字的组合");
            errorDic.Add(3910, "密码含有非法字符");
            errorDic.Add(3913, "发送手机号注册验证码短信出错");
            errorDic.Add(3914, "不能频繁发送短信哦，请稍后重试");
            errorDic.Add(3916, "您已经绑定");
            errorDic.Add(3917, "该帐号已被绑定");
            errorDic.Add(3999, "出错了~>_<~");

            // A code missing from the table shows the general error text.
            string str;
            return errorDic.TryGetValue(code, out str) ? str : errorDic[3999];
        }
    }
}
