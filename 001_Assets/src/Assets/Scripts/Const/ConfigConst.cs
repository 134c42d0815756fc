/*
 * Static default identifiers and status codes for the SDK calls; Appstart.InitData copies most of
 * them into PublicDataVo at startup, and Config copies the channel, platform and client values.
 */
using UnityEngine;

namespace Assets.Scripts.Const
{
    /// <summary>
    /// 配置文件名称
    /// </summary>
    public class ConfigConst
    {

        /// <summary>
        /// BarCodeView turns this into the text "300" and compares it with the code field of each
        /// QR polling reply.
        /// </summary>
        public static int CorrectCode = 300;
        public static int NeedVerifyCodeNum = 3001;
        public static string ClientId = "YOUR_CLIENT_ID";//设备的，（随机值）0，android，1IOS
        public static string ChannelId = "270";//按渠道区分
        public static string PackageTypeValue = "1"; //区分ios生产版和渠道重签版，默认为1进行基地上线
        public static string ServerId = "1102"; //服务器ID
        public static string GameId = "YOUR_GAME_ID";//游戏ID可以从接口获取
        public static string EventId = "0"; //事件ID
        //以下角色信息非必填，可以在监启游戏时设置
        public static string Uid = "test_uid_0001";//游戏里玩家的ID
        public static string NickName = "0";//角色昵称
        public static string PlatformId = "202";//平台ID
        public static string AreaId = "0";//区域ID
        public static string RoleLevel = "1";//角色等级
        public static string RoleName = "IM";//角色名称

    }
}
