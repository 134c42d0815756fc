/*
 * Holds the same 33 log values as AnalysisPublicDataVo, but as public string fields with
 * empty-string defaults, and exposes one shared instance through a static field.
 */
using System;

namespace velmetra.vo
{
    public class PublicDataVo
    {
        public String url = "";//当前 URL
        /// <summary>
        /// 开发者 AppId
        /// </summary>
        public String client_id="";
        /// <summary>
        /// Public fields are read and written directly with no accessor code, and any of them can
        /// be set to null.
        /// </summary>
        public String device_id = "";
        public String channelSy = "";
        public String response_type = "";
        public String redirect_uri = "";
        public String display = "";
        public String eventId = "";
        public String did = "";
        public String appVersion = "";
        public String sdkVersion = "";
        public String uid = "";
        public String nickname = "";
        public String gameId = "";
        /// <summary>
        /// 设备品牌
        /// </summary>
        public String device = "";
        public String deviceType = "";
        /// <summary>
        /// 系统版本
        /// </summary>
        public String osVersion = "";
        /// <summary>
        /// 运营商
        /// </summary>
        public String nm = "";
        public String mno = "";
        public String serverId = "";
        public String areaId = "";
        public String screen = "";
        public String os = "";
        public String mac = "";
        public String packageType = "";
        public String roleLevel = "";
        /// <summary>
        /// 时间戳
        /// </summary>
        public String time = "";
        public String onlineState = "";
        public String ip = "";
        public String onlineData = "";
        public String eventTime = "";
        public String platformId = "";
        public String roleName = "";
        /// <summary>
        /// 静态对象
        /// </summary>
        public static PublicDataVo Instance = new PublicDataVo();

    }
}
