/*
 * Returns the current Unix time in whole seconds as invariant-culture text; Convert.ToInt64 rounds
 * the fractional seconds rather than truncating them.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Utils
{
    public class TimeStampUtils
    {
        /// <summary>
        /// 获取当前时间戳
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp()
        {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }
    }
}
