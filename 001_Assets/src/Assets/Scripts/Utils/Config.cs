/*
 * Pairs the JSON keys that Appstart.OnLoad reads from the local config file with defaults copied
 * once from ConfigConst when this type initializes.
 */
using Assets.Scripts.Const;

namespace Assets.Scripts.Utils
{
    public class Config
    {
        
		public static string ChannelSyKey = "channelSy";
		public static string ChannelSyValue = ConfigConst.ChannelId;//渠道
		public static string PlatformIdKey = "platformId";
		public static string PlatformIdValue = ConfigConst.PlatformId;//平台
		public static string ClientIdKey = "client_id";
		public static string ClientIdValue = ConfigConst.ClientId;//设备（或间接的说系统）
    }
}
